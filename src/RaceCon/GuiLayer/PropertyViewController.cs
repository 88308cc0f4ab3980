/*
 * Connects a property view to a model by registering the view with it.
 */
using RaceCon.Model;

namespace RaceCon.GuiLayer
{
    public sealed class PropertyViewController
    {
        public PropertyViewController(IBoxModel model, PropertyView view)
        {
            view.initialize(model);
        }
    }
}
