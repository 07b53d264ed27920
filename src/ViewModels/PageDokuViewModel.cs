/*
 * Page view model with an empty constructor and the base members.
 */
using WettkampfVereinAPP.Models;

namespace WettkampfVereinAPP.ViewModels
{
    public partial class PageDokuViewModel : BaseViewModel
    {

        public PageDokuViewModel()
        {

        }

    } 
}
