using System.IO;
using System.Windows.Forms;
using RaceCon.Model;
using RaceCon.Tests.Start;
using Xunit;

namespace RaceCon.Tests.MainWindow
{
    /// <summary>
    /// The ribbon's print item: the elements to print are chosen in PrintSelectionDlg, then the
    /// project is written as an HTML page in the print folder and handed to the browser.
    /// </summary>
    [Collection("User settings")]
    public class PrintTests
    {
        [Fact]
        public void PrintItemWritesTheProjectAsAPageToOpenInTheBrowser()
        {
            string page = Path.Combine(BoxElement.mPrintDirPath, App.Properties.Resources.strNewProject + ".html");
            File.Delete(page);
            var dialogs = new ModalAnswers(form => ModalAnswers.Press(form, "btnOpenInBrowser"));
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                EditItemsTests.Click(view, "btnPrint");
                Assert.True(dialogs.Seen.Count == 1 && dialogs.Seen[0].StartsWith("PrintSelectionDlg"), string.Join("\n", dialogs.Seen));
                Assert.True(File.Exists(Path.Combine(BoxElement.mPrintDirPath, "Logo.jpg")));
                Assert.Contains(App.Properties.Resources.strNewProject, File.ReadAllText(page));
            }
            finally
            {
                dialogs.Dispose();
                MainWindowTests.Close(view);
            }
        }
    }
}
