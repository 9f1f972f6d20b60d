/*
 * A menu is an editable list of menu items, plus GenerateMenu.
 */
using System.Collections.Generic;

namespace Interfaces
{
    public interface IMenu : IList<IMenuModel>
    {
        void GenerateMenu();
    }

    public interface IMenuModel
    {
    }
}
