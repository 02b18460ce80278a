/*
 * Names text casing styles as plain values 0 to 6, with PascalCase as the default.
 */
namespace com.torrino.utilities
{
    public enum ChangeCase
    {
        PascalCase,
        CamelCase,
        ProperCase,
        UpperCase,
        LowerCase,
        NormalCase,
        Ignore
    }
}
