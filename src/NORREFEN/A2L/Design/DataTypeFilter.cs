using System.Linq;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// Removes from every module of a project the characteristics whose values are stored in the
    /// given data type (the type of their record layout's function values).
    /// </summary>
    public sealed class DataTypeFilter : IA2LFilter
    {
        private readonly DataTypes mDataType;

        public DataTypeFilter(DataTypes dataType)
        {
            mDataType = dataType;
        }

        public void Filter(Project project)
        {
            foreach (Module module in project.Modules.Values)
            {
                var filtered = module.Characteristics
                    .Where(x => x.Value.GetDeposit()?.FunctionValues?.DataType == mDataType)
                    .Select(x => x.Key)
                    .ToList();
                foreach (string name in filtered)
                {
                    module.Characteristics.Remove(name);
                }
            }
        }
    }
}
