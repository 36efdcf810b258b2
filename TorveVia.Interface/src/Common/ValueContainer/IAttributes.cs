/*
 * Name, description and unit of a value, plus extra string properties read and set by name.
 */
namespace TorveVia.Interface.Common.ValueContainer
{
    public interface IAttributes
    {
        string Description { get; set; }

        string Name { get; set; }

        string Unit { get; set; }

        string GetProperty(string name);

        void SetProperty(string name, string value);
    }
}
