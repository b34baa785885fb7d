/*
 * Computes one grid cell's value for a row object P. A helper supplies the row's capped number and
 * the display limit. A row at the limit gets the overflow value or default(T), a row numbered -1
 * gets default(T), and any other row gets the compiled expression's value. GetBinding wraps this
 * as an Eto indirect binding.
 */
using Eto.Forms;
using System;
using System.Linq.Expressions;

namespace BrameVel.EtoFormGui.Helpers
{
    public class CellBinder<P, T>
    {

        Func<P, T> pageFunc;

        CellBinderHelper<P, T> helper;

        bool useExcessValue;

        public CellBinder(Expression<Func<P, T>> defExpr, CellBinderHelper<P, T> helper, bool useExcessValue = false)
        {
            // Compiled once here, so each cell read calls a delegate instead of recompiling the
            // expression.
            pageFunc = defExpr.Compile();
            this.helper = helper;
            this.useExcessValue = useExcessValue;
        }

        public T GetBindingValue(P page)
        {
            int rowNum = helper.RowNumberUpToMaxFunc(page);
            // With a limit of 10, row 10 yields ExcessValueFunc() only when useExcessValue is set,
            // and row 3 yields pageFunc(page).
            if (rowNum == helper.MaxItemsToShowFunc())
            {
                if (useExcessValue)
                    return helper.ExcessValueFunc();
                return default(T);
            }
            else if (rowNum == -1)
            {
                return default(T);
            }
            return pageFunc(page);
        }

        public IIndirectBinding<T> GetBinding()
        {
            return Binding.Property((P r) => GetBindingValue(r));
        }
    }

    public class CellBinderHelper<P, T>
    {
        public Func<P, int> RowNumberUpToMaxFunc { get; private set; }

        public Func<int> MaxItemsToShowFunc { get; private set; }

        public Func<T> ExcessValueFunc { get; private set; }

        public CellBinderHelper(Func<P, int> rowNumberUpToMaxFunc, Func<int> maxItemsToShowFunc,
            Func<T> excessValueFunc)
        {
            RowNumberUpToMaxFunc = rowNumberUpToMaxFunc;
            MaxItemsToShowFunc = maxItemsToShowFunc;
            ExcessValueFunc = excessValueFunc;
        }
    }
}
