/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace ChurchManager.Library
{
    class App_Loading_Form
    {
        public App_Loading_Form()
        {

        }
    }
}
