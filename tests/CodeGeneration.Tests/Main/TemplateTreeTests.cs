/*
 * Builds a temporary folder holding Dal/dal.cshtml and a.cshtml. It checks that
 * FileInfomation.Create turns the folder into a tree with parent and root links. It also checks
 * that the tree picks up a file written to disk once RenderChildItems re-reads the folder, and
 * that DeleteFile unlinks a node.
 */
using System;
using System.IO;
using System.Linq;
using DbModels.TemplateInfos;
using LmdFileTreeViewer;
using Xunit;

namespace CodeGeneration.Tests.Main
{
    /// <summary>
    /// The template tree built from a folder on disk, as the main window opens it.
    /// </summary>
    public class TemplateTreeTests : IDisposable
    {
        /// <summary>
        /// The folder is unique per instance, and xUnit makes one instance per test.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "CodeGenerationTree", Guid.NewGuid().ToString("N"));

        public TemplateTreeTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "Dal"));
            File.WriteAllText(Path.Combine(dir, "Dal", "dal.cshtml"), "@Model.TableName");
            File.WriteAllText(Path.Combine(dir, "a.cshtml"), "a");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void FolderOpensAsTreeAndFollowsTheDisk()
        {
            var root = FileInfomation.Create(dir);
            Assert.IsType<DirectoryInfomation>(root);
            // Ordinal comparison would also put "Dal" (uppercase D) before "a.cshtml", so this
            // order alone doesn't show how the children are sorted.
            Assert.Equal(new[] { "Dal", "a.cshtml" }, root.SubFileInfomations.Select(f => f.Name));
            // With true, the search reaches dal.cshtml inside Dal, while GetChildren() below is
            // used only for a direct child.
            var dal = root.GetChildren(true).Single(f => f.Name == "dal.cshtml");
            Assert.Same(root, dal.Root);
            Assert.Equal(Path.Combine(dir, "Dal"), dal.FindParentFolder().FullPath);
            Assert.Equal("@Model.TableName", System.Text.Encoding.UTF8.GetString(dal.Bytes));

            // A new name is appended to the folder the dialog works in.
            var added = new FileInfomation { FilePath = dal.FindParentFolder().FullPath, FileName = "bll.cshtml" };
            // Written straight to disk, so the tree does not list bll.cshtml until
            // RenderChildItems re-reads the folder.
            File.WriteAllText(added.appendPath, "bll");
            var folder = dal.ParentItem;
            folder.RenderChildItems(folder, folder.FullPath);
            Assert.Equal(new[] { "bll.cshtml", "dal.cshtml" }, folder.SubFileInfomations.Select(f => f.Name));

            // Deleting a node takes it out of its folder.
            var a = root.GetChildren().Single(f => f.Name == "a.cshtml");
            // Afterwards the node is no longer in its folder's list and its ParentItem is cleared.
            a.DeleteFile();
            Assert.DoesNotContain(a, root.SubFileInfomations);
            Assert.Null(a.ParentItem);
        }
    }
}
