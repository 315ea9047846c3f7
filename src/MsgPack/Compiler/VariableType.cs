/*
 * Marks a variable as a local (0) or an argument (1).
 */
namespace MsgPack.Compiler
{
    public enum VariableType
    {
        Local = 0,
        Arg = 1,
    }
}
