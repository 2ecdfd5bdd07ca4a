using System;
using System.Drawing;
using System.Windows.Forms;

namespace TreeViewNaseSpace
{
    /// <summary>
    /// Jméno vrstvy v Tag uzlu stromu.
    /// </summary>
    public class MyTag
    {
        public string name;
    }

    public class StringEventArgs : EventArgs
    {
        public string str;
    }

    public delegate void StringEventHandler(object sender, StringEventArgs e);

    /// <summary>
    /// Strom vrstev s vlastními obrázky stavu: 0 nezaškrtnuto, 1 zaškrtnuto, 2 zaškrtnuto, ale vypnuto nadřazenou vrstvou.
    /// multiCheck (WMS): zaškrtnout lze více vrstev; jinak (WMTS) jen jednu vrstvu.
    /// </summary>
    public class TreeViewNase : TreeView
    {
        /// <summary>
        /// Více zaškrtnutých vrstev najednou (WMS), jinak jedna (WMTS).
        /// </summary>
        public bool multiCheck = true;

        /// <summary>
        /// Po kliknutí na zaškrtnutí vrstvy v režimu jedné vrstvy; str je jméno vrstvy (MyTag.name).
        /// </summary>
        public event StringEventHandler AfterMultiCheckClick;

        readonly ImageList stavy = new ImageList();

        public TreeViewNase()
        {
            stavy.ImageSize = new Size(16, 16);
            foreach (ButtonState bs in new[] { ButtonState.Normal, ButtonState.Checked, ButtonState.Checked | ButtonState.Inactive })
            {
                Bitmap bmp = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.Transparent);
                    ControlPaint.DrawCheckBox(g, 1, 1, 13, 13, bs | ButtonState.Flat);
                }
                stavy.Images.Add(bmp);
            }
        }

        /// <summary>
        /// Zaškrtávátka kreslí vlastní obrázky stavu (StateImageIndex), ne systémová.
        /// </summary>
        public new bool CheckBoxes
        {
            get { return StateImageList != null; }
            set { StateImageList = value ? stavy : null; }
        }

        /// <summary>
        /// Nastaví uzel (a s recursive i všechny podřízené) na zaškrtnutý nebo nezaškrtnutý.
        /// </summary>
        public void CheckAll(TreeNode node, bool check, bool recursive)
        {
            node.StateImageIndex = check ? 1 : 0;
            if (recursive)
            {
                foreach (TreeNode child in node.Nodes)
                    CheckAll(child, check, true);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            TreeNode node = GetNodeAt(e.Location);
            if (e.Button == MouseButtons.Left && node != null && node.StateImageIndex >= 0
                && e.X < node.Bounds.Left && e.X >= node.Bounds.Left - 20)
            {
                Klik(node);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.KeyCode == Keys.Space && SelectedNode != null && SelectedNode.StateImageIndex >= 0)
                Klik(SelectedNode);
        }

        /// <summary>
        /// Kliknutí na obrázek stavu uzlu.
        /// </summary>
        public void Klik(TreeNode node)
        {
            bool zaskrtnout = node.StateImageIndex == 0;
            if (!multiCheck)
            {
                // jedna vrstva: ostatní vrstvy se odškrtnou
                if (zaskrtnout && node.Tag != null)
                    Odskrtnout(Nodes, node);
                node.StateImageIndex = zaskrtnout ? 1 : 0;
                if (zaskrtnout && node.Tag is MyTag && AfterMultiCheckClick != null)
                    AfterMultiCheckClick(this, new StringEventArgs { str = ((MyTag)node.Tag).name });
            }
            else
            {
                // pod nezaškrtnutou vrstvou zůstává zaškrtnutí vypnuté
                node.StateImageIndex = !zaskrtnout ? 0 : (Zapnuty(node.Parent) ? 1 : 2);
                Podrizene(node);
            }
            Invalidate();
        }

        static bool Zapnuty(TreeNode node)
        {
            for (; node != null; node = node.Parent)
            {
                if (node.StateImageIndex == 0 || node.StateImageIndex == 2)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Zaškrtnuté podřízené uzly jsou zapnuté (1) jen pod zapnutým uzlem, jinak vypnuté (2).
        /// </summary>
        static void Podrizene(TreeNode node)
        {
            bool zapnuty = Zapnuty(node);
            foreach (TreeNode child in node.Nodes)
            {
                if (child.StateImageIndex == 1 || child.StateImageIndex == 2)
                    child.StateImageIndex = zapnuty ? 1 : 2;
                Podrizene(child);
            }
        }

        static void Odskrtnout(TreeNodeCollection nodes, TreeNode krome)
        {
            foreach (TreeNode n in nodes)
            {
                if (n != krome && n.Tag != null && n.StateImageIndex > 0)
                    n.StateImageIndex = 0;
                Odskrtnout(n.Nodes, krome);
            }
        }
    }
}
