using WettkampfVereinAPP.Models;
using WettkampfVereinAPP.Views.Seiten;
using WettkampfVereinAPP.Views.Dialoge;

namespace WettkampfVereinAPP.ViewModels
{
    public partial class PageDokuViewModel : BaseViewModel
    {

        public PageDokuViewModel()
        {

        }

    } 
}
