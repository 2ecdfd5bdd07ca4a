/*
 * Exception type with the three usual constructors, each passing its arguments straight to
 * Exception.
 */
using System;

namespace WmsTree2
{
    class LoadXmlExcpetion : Exception
    {
        public LoadXmlExcpetion() { }
        public LoadXmlExcpetion(string message) : base(message) { }
        public LoadXmlExcpetion(string message, Exception innerException) : base(message, innerException) { }
    }
}
