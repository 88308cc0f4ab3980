/*
 * Dictionary keyed by data panel models, with every value starting as null.
 */
using System.Collections.Generic;

namespace RaceCon.Core.DataPanel
{
    public sealed class DataPanelModelSet : Dictionary<DataPanelModel, object?>
    {
        public DataPanelModelSet()
        {
        }

        public DataPanelModelSet(IList<DataPanelModel> dataPanelModels)
        {
            foreach (var dataPanelModel in dataPanelModels)
            {
                // Add throws on a model equal by value to one already added.
                Add(dataPanelModel, null);
            }
        }
    }
}
