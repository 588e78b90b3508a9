/*
 * Declares an empty internal class with no fields or methods.
 */
namespace App.Singletons
{
    internal sealed class Helpers
    {
    }
}
