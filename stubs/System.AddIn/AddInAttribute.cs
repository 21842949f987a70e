// Replacement for System.AddIn.AddInAttribute of .NET Framework, which Mono doesn't ship: the
// attribute that marks a class as an add-in, with its name and version.
namespace System.AddIn
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddInAttribute : Attribute
    {
        public AddInAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public string Version { get; set; }
    }
}
