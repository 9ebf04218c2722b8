using System.Runtime.CompilerServices;

static class Setup
{
    // The host plays Unity's part in every test, as in the program.
    [ModuleInitializer]
    internal static void Init() { Scenes.Register(); }
}
