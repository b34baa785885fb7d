using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Helpers
{
    /// <summary>
    /// The saved expression sets, read once from the projects folder and shared by the data
    /// extraction tabs; null while they can't be read, and read again on the next call.
    /// </summary>
    public static class ExpressionsSetsHelper
    {
        private static IExpressionsSetCollection<ExpressionsSet> expressionsSets;

        public static IExpressionsSetCollection<ExpressionsSet> GetExpressionsSets()
        {
            return expressionsSets ?? (expressionsSets = TheApp.Instance.CommonUIHelper.ExpressionsSetCollectionFactory());
        }
    }
}
