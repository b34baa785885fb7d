/*
 * Lets an object hold a reference to its ITabForm, which can be both read and set.
 */
namespace BrameVel.EtoFormGui.Forms
{
    public interface ITabFormRef
    {
        ITabForm TabForm { get; set; }
    }
}
