/*
 * Declares an empty class with no fields or methods.
 */
namespace CalleZo
{
    public class SOLVETRA
    {
    }
}
