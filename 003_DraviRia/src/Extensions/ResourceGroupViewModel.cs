/*
 * Turns one resource group into an expandable section of a grouped list. The constructor builds
 * every link view model once, sorted by SortOrder, and keeps them in a fixed array. The collection
 * itself holds those links only while Expanded is true, so collapsing the section empties its rows
 * without losing the links.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Config;
using Core;
using Xamarin.Forms;

namespace Extensions
{
    /// <summary>
    /// A group of resource links as the grouped list shows it: the links are the group's items while it is expanded.
    /// </summary>
    public class ResourceGroupViewModel : ObservableCollection<ResourceLinkViewModel>
    {
        readonly ResourceLinkViewModel[] _links;
        bool _expanded;

        public ResourceGroupViewModel(MobileGroupResourceLinkModel group, bool expanded)
        {
            Name = group.Description;
            // A group whose ResourceLinks is null becomes an empty group that can still be
            // expanded, instead of throwing.
            _links = (group.ResourceLinks ?? new System.Collections.Generic.List<ResourceLinksModel>())
                .OrderBy(l => l.SortOrder).Select(l => new ResourceLinkViewModel(l)).ToArray();
            Expanded = expanded;
        }

        public string Name { get; }

        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                _expanded = value;
                // Clearing first makes each set rebuild the rows from scratch, so setting Expanded
                // to true twice does not add the links twice.
                Clear();
                if (_expanded)
                {
                    foreach (var link in _links)
                    {
                        Add(link);
                    }
                }
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Expanded)));
            }
        }
    }

    public class ResourceLinkViewModel
    {
        public ResourceLinkViewModel(ResourceLinksModel link)
        {
            Description = link.Description;
            Link = link.Link;
        }

        public string Description { get; }
        public string Link { get; }
        public Color LinkColor => DependencyService.Get<Interfaces.IThemeManager>().HyperLinkColor;
    }
}
