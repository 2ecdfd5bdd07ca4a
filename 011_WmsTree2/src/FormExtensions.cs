namespace WmsTree2
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;

	internal static class FormExtensions
	{
		 /// <summary>
		 /// Dotted path of sibling indices from the root down, always with a trailing dot: the
		 /// third child of the first root gives "0.2.".
		 /// </summary>
		 public static string ToID(this TreeNode node)
		 {
			 var id = "";
			 var stack = new Stack<int>();
			 for (; node != null; node = node.Parent)
			 {
				 stack.Push(node.Index);
			 }


			 // A Stack enumerates last-pushed first, so the root's index leads.
			 foreach (var i in stack)
			 {
				 id = $"{id}{i}.";
			 }


			 return id;
		 }


		 /// <summary>
		 /// Convert from index of state image to status enumeration
		 /// </summary>
		 /// <param name="index">index of state image</param>
		 /// <returns>status enumeration corresponding to index or 0</returns>
		 public static Status ToStatus(this int index)
		 {
			 switch (index)
			 {
				 case 0: return Status.Unchecked;
				 case 1: return Status.Checked;
				 case 2: return Status.CheckedDisabled;

				 default: return (Status)0;
			 }
		 }


		 /// <summary>
		/// Convert from status enumeration to index of state image
		/// </summary>
		/// <param name="status">status</param>
		/// <returns>index of state image or -1</returns>
		 public static int ToStateImageIndex(this Status status)
		 {
			 // With several flags set, the first match here wins.
			 if ((status & Status.Unchecked) == Status.Unchecked) return 0;
			 if ((status & Status.Checked) == Status.Checked) return 1;
			 if ((status & Status.CheckedDisabled) == Status.CheckedDisabled) return 2;
			 return -1;
		 }


	}
}
