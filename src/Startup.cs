/*
 * Declares two empty public classes, Startup and Bootstrapper, with no members.
 */
namespace App.Singletons
{
    public sealed class Startup
    {
    }

    public sealed class Bootstrapper
    {
    }
}
