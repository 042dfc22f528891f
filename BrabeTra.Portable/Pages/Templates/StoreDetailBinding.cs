/*
 * A group of value-data lists for one store, with Name and Number available for binding alongside
 * the items.
 */
using TaltaLor.Dto.Models.Mobile;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BrabeTra.Portable.Pages.Templates
{
    class StoreDetailBinding : ObservableCollection<List<OperationalValueData>>
    {
        public string Name { get; set; }
        public string Number { get; set; }
    }
}
