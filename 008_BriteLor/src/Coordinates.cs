/*
 * Parses point coordinates from text and formats them again. Coordinates swaps x and y on
 * construction and then applies a caller-chosen list of invert and swap codes. TelletiaCgPoint
 * reorders a coordinate string so the smaller of the first two values comes first. Both write
 * decimal commas as dots.
 */
using System;
using System.Collections.Generic;

namespace BriteLor
{
    /// <summary>
    /// Represents a set of three-dimensional coordinates.
    /// The Coordinates class can be manipulated with the InvertX() and InvertY() methods.
    /// </summary>
    public class Coordinates
    {
        /// <summary>
        /// Initializes a new instance of the Coordinates class from a string.
        /// </summary>
        public Coordinates(string coords)
        {
            String[] separators = { " ", "\n" };
            string[] twoCoords = coords.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            this.x = twoCoords[0].ToDouble();
            this.y = twoCoords[1].ToDouble();
            this.z = twoCoords[2].ToDouble();

            // switch x and y
            SwitchXY();
        }

        public void InvertX()
        {
            this.x *= -1;
        }

        public void InvertY()
        {
            this.y *= -1;
        }

        public void SwitchXY()
        {
            double t = x;
            x = y;
            y = t;
        }

        /// <summary>
        /// Returns coordinates as a space separated string
        /// </summary>
        public string GetString(List<int> operace)
        {
            // Codes run in list order and change the instance itself, so calling GetString twice
            // applies them twice. Codes other than 1, 2 and 3 are ignored. For example, input "10
            // 20 5" is stored as x=20, y=10; with {1,3} it becomes x=-20, then after the swap "10
            // -20 5".
            for (int i = 0; i < operace.Count; i++)
            {
                int o = operace[i];
                if (o == 1) InvertX();
                if (o == 2) InvertY();
                if (o == 3) SwitchXY();
            }

            string sg = x.ToString() + " " + y.ToString() + " " + z.ToString();
            return sg.Replace(',', '.');
        }

        private double x;
        private double y;
        private double z;
    }

    public class TelletiaCgPoint
    {
        public static string toJtsk(string coordinates, string id)
        {
            // Replacing '-' with a space drops minus signs. Newlines are removed without putting a
            // space in their place.
            string rc = coordinates.Replace('-', ' ');
            rc = rc.Replace("\n", "");
            String[] separators = { " " };            
            string[] xyz = rc.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                        
            double x = xyz[0].ToDouble();
            double y = xyz[1].ToDouble();
            string z = xyz[2];
            string toJtsk;
            // The smaller of x and y is written first. For example, "-1100000.5 -700000.2 300"
            // gives x=1100000.5 and y=700000.2, and since x>y the output is "id 700000.2 1100000.5
            // 300". The z value is copied as text.
            if (x > y)
            {
                toJtsk = id + " " + y.ToString() + " " + x.ToString() + " " + z + "\n";
            }
            else
            {
                toJtsk = id + " " + x.ToString() + " " + y.ToString() + " " + z + "\n";
            }
            return toJtsk.Replace(',', '.');
        }
    }
}
