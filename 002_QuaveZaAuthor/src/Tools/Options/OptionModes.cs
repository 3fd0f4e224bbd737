/*
 * Lists two modes; as the first member, Toolbox is the enum's default value.
 */
namespace QuaveZa.Author.Tools.Options
{
    public enum OptionModes { Toolbox, Dialog };
}
