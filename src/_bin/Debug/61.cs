namespace App.Singletons
{
    public sealed class CommandHost
    {
    }
}
