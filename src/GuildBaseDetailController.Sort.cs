using System.Collections.Generic;

public partial class GuildBaseDetailController
{
    private partial class _GuildMemberDataSource
    {
        /// <summary>
        /// Orders the members by the named mode and redraws the table; an unknown name changes
        /// nothing.
        /// </summary>
        public void Sort(string sortMode)
        {
            foreach (var mode in SortModes)
            {
                if (mode.Name == sortMode)
                {
                    CurrentSortMode = sortMode;
                    if (_members != null)
                    {
                        _members.Sort((a, b) => mode.Sort(a, b));
                    }
                    _tableView.ReloadData();
                    return;
                }
            }
        }
    }
}
