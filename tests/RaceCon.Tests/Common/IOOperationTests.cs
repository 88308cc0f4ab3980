using System;
using System.IO;
using RaceCon.Common;
using Xunit;

namespace RaceCon.Tests.Common
{
    public class IOOperationTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own instance and so its own directory, which Dispose removes with all
        /// its contents.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "rc-io-" + Guid.NewGuid().ToString("N"));

        public IOOperationTests()
        {
            // store/a.lic sits at the top and store/sub/b.lic one level down, so a copy shows
            // whether recursion took place.
            Directory.CreateDirectory(Path.Combine(dir, "store", "sub"));
            File.WriteAllText(Path.Combine(dir, "store", "a.lic"), "a");
            File.WriteAllText(Path.Combine(dir, "store", "sub", "b.lic"), "b");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ADirectoryCopyTakesTheSubfoldersOnlyWhenRecursive()
        {
            Assert.True(IOOperation.SaveDirectoryCopy(Path.Combine(dir, "store"), Path.Combine(dir, "all"), recursive: true).IsSuccess);
            Assert.Equal("b", File.ReadAllText(Path.Combine(dir, "all", "sub", "b.lic")));

            Assert.True(IOOperation.SaveDirectoryCopy(Path.Combine(dir, "store"), Path.Combine(dir, "top"), recursive: false).IsSuccess);
            Assert.True(File.Exists(Path.Combine(dir, "top", "a.lic")));
            Assert.False(Directory.Exists(Path.Combine(dir, "top", "sub")));
        }

        [Fact]
        public void AMoveReplacesTheDestinationAndFailuresAreReportedNotThrown()
        {
            string target = Path.Combine(dir, "store", "sub", "b.lic");
            // The target already exists; the move replaces its content instead of failing.
            Assert.True(IOOperation.SaveFileMove(Path.Combine(dir, "store", "a.lic"), target, 3).IsSuccess);
            Assert.Equal("a", File.ReadAllText(target));

            // A missing source gives an unsuccessful result with a message, not an exception.
            var failed = IOOperation.SaveFileCopy(Path.Combine(dir, "missing.lic"), Path.Combine(dir, "x.lic"), false, 2);
            Assert.False(failed.IsSuccess);
            Assert.False(string.IsNullOrEmpty(failed.Message));

            // what is already gone counts as deleted
            Assert.True(Path.Combine(dir, "missing").SaveDirectoryDelete().IsSuccess);
            Assert.True(IOOperation.SaveFileDelete(Path.Combine(dir, "missing.lic")).IsSuccess);
        }
    }
}
