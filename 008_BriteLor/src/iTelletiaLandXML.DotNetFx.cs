/*
 * Interface to list surface names, report open state, and write one surface to a path.
 */
using System.Collections.Generic;

namespace BriteLor
{
    public interface ITelletiaLandXML
    {
        string[] GetSurfacesNames();
        bool IsOpen();
        bool WriteSurface(string modelName, string outPath, List<int> operace); 
    }
}
