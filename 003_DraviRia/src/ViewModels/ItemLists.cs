/*
 * Wraps the side menu's items or the grouped resource links in an ObservableCollection for list
 * binding. Each constructor copies the given sequence once, so later changes to the source
 * sequence don't reach Items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Core;
using Interfaces;

namespace DraviRia.ViewModels
{
    /// <summary>The side menu's items, as its list shows them.</summary>
    public class MenuItemList
    {
        public MenuItemList(IEnumerable<IMenuModel> itemList)
        {
            Items = new ObservableCollection<IMenuModel>(itemList);
        }

        public ObservableCollection<IMenuModel> Items { get; }
    }

    public class GroupResourceLinkItemList
    {
        public GroupResourceLinkItemList(IEnumerable<MobileGroupResourceLinkModel> itemList)
        {
            Items = new ObservableCollection<MobileGroupResourceLinkModel>(itemList);
        }

        public ObservableCollection<MobileGroupResourceLinkModel> Items { get; }
    }
}
