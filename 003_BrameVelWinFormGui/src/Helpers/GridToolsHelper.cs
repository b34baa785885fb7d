/*
 * Turns the item behind a grid's current row, or a given item, into a Uri through a
 * caller-supplied function and hands it to a callback wrapped in ItemEventArgs. Nothing fires when
 * there is no current row, no item, or the item isn't a T.
 */
using System;
using System.Windows.Forms;
using BrameVel.Spider;

namespace BrameVel.WinFormGui.Helpers
{
    public static class GridToolsHelper
    {
        public static T GetCurrentRowItem<T>(DataGridView dataGrid) where T : class
        {
            var currentRow = dataGrid.CurrentRow;
            if (currentRow == null)
            {
                return null;
            }
            // The as cast yields null when the bound item isn't a T, so callers see a mismatched
            // row the same as no selection.
            return dataGrid.Rows[currentRow.Index].DataBoundItem as T;
        }

        public delegate void OnGoToUrlDelegate(ItemEventArgs<Uri> e);

        public static void FireGoToPropertyEvent<T>(DataGridView grid, Func<T, Uri> uriFunc, OnGoToUrlDelegate onGoToUrlDelegate) where T : class
        {
            var page = GetCurrentRowItem<T>(grid);
            if (page == null)
            {
                return;
            }

            // uriFunc is only reached with a non-null item.
            var uriEventArgs = new ItemEventArgs<Uri>(uriFunc(page));
            onGoToUrlDelegate(uriEventArgs);
        }

        public static void FireGoToPropertyEvent<T>(T item, Func<T, Uri> uriFunc, OnGoToUrlDelegate onGoToUrlDelegate) where T : class
        {
            if (item == null)
            {
                return;
            }

            var uriEventArgs = new ItemEventArgs<Uri>(uriFunc(item));
            onGoToUrlDelegate(uriEventArgs);
        }
    }
}
