/*
 * Exposes a single read-only flag, InitiallySelected, for column information.
 */
namespace BrameVel.EtoFormGui.Controls.DataGridViewEx
{
    public interface IColumnInfo
    {
        bool InitiallySelected { get; }
    }
}
