/*
 * Base of the parameterless commands that run when Execute is called.
 */
namespace Jalrinor
{
    public abstract class AbsCommand
    {
        public abstract void Execute();
    }
}
