/*
 * Declares ConstKres as an empty class with no members or behaviour.
 */
namespace CyraDex.Lib { 
    public class ConstKres { }
}
