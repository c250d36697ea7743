/*
 * Declares a view contract whose only member hands it a MainController.
 */
namespace WindowsFormsApplication1
{
    public interface IFormView
    {
        void SetController(MainController mainController);
    }
}
