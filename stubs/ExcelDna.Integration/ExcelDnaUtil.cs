// Stand-in for ExcelDna.Integration's ExcelDnaUtil (the add-in host library): Application is the host's
// Excel Application object handed to the add-in; whoever hosts the add-in puts its Application here.
namespace ExcelDna.Integration
{
    public static class ExcelDnaUtil
    {
        public static object Application { get; set; }
    }
}
