using System.Windows;

namespace CMS_AutoUpdater
{
    public partial class App : Application
    {
    }

}
