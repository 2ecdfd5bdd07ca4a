/*
 * Holds a WFS service address from the constructor; GetLayers returns a new, empty list without
 * reading it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FendaTo
{
    class Wfs 
    {
        String wfsUrl;

        public Wfs(string url) 
        {
            wfsUrl = url;
        }

        public List<string> GetLayers()
        {
            List<string> layers = new List<string>();

            return layers;
        }
    }
}
