/*
 * Contract for a WFS client: credentials, feature-type listing with geometry types, GetFeature
 * downloads and counting features in returned GML.
 */
using System.Data;
using System.Net;

namespace FendaTo
{
    interface IWfsClient
    {
        void SetLoginPassword(string login, string password);
        DataTable GetCapabilities();
        string GetFeatures(string typename);
        NetworkCredential GetCredentials();
        DataTable GetCapabilitiesWithFeatureType();
        string GetFeatureNumber(string gml);
    }
}
