namespace ChurchManagerAutoUpdater {
    
    
    public partial class App : System.Windows.Application {
    }
}
