/*
 * Holds the url provider and traffic dictionary that one grid's comparers share. It makes a
 * BwtTrafficColumnComparer for each column, bound to that column's selector. Every comparer keeps
 * the same dictionary object, so entries added to it later take part in sorting.
 */
using System;
using System.Collections.Generic;
using BrameVel.BL.BWT;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.BwtSearchTraffic
{
    public class BwtTrafficColumnComparerBuilder<T> where T : class
    {
        IDataGridViewUrlProvider urlProvider;
        Dictionary<string, PageTrafficInfo> dicBwtTraffic;

        public BwtTrafficColumnComparerBuilder(IDataGridViewUrlProvider urlProvider, Dictionary<string, PageTrafficInfo> dicBwtTraffic)
        {
            this.urlProvider = urlProvider;
            this.dicBwtTraffic = dicBwtTraffic;
        }

        public BwtTrafficColumnComparer<T> Create(Func<PageTrafficInfo, double?> func)
        {
            return new BwtTrafficColumnComparer<T>(urlProvider, dicBwtTraffic, func);
        } 
    }
}
