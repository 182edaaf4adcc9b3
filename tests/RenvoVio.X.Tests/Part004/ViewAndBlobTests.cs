/*
 * Tests UI helpers and blob access: RemoveSubview on nested layouts, rebinding and write-back in
 * the two list layouts, and the blob calls of DownloadedImageModel. UiThread.WaitIdle lets queued
 * UI work finish before the assertions read children or the source.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using HeadlessAndroid;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Base.UI.Shared;
using Xamarin.Forms;
using Xunit;

namespace RenvoVio.X.Tests.Part004
{
    public class ViewAndBlobTests
    {
        /// <summary>
        /// Sets Disposed when Dispose is called, so the test can see whether RemoveSubview reached
        /// this view.
        /// </summary>
        class DisposableBox : BoxView
        {
            public bool Disposed;
            public void Dispose() => Disposed = true;
        }

        [Fact]
        public void RemoveSubview_empties_layouts_disposes_leaves_and_spares_the_skipped_view()
        {
            var leaf = new DisposableBox();
            var skipped = new StackLayout { Children = { new DisposableBox() } };
            var grid = new Grid { Children = { new StackLayout { Children = { leaf } }, skipped } };

            // The nested StackLayout's leaf is disposed and the grid emptied, while the skipped
            // layout's own child is left undisposed.
            grid.RemoveSubview(skipped);

            Assert.Empty(grid.Children);
            Assert.True(leaf.Disposed);
            Assert.False(((DisposableBox)skipped.Children[0]).Disposed);
        }

        [Fact]
        public void List_layouts_rebind_to_the_changed_items_and_write_an_updated_item_into_the_source()
        {
            // Xamarin.Forms is initialised here so the DataTemplate and Label can be built without
            // a device.
            Forms.Init(null, null);
            var template = new DataTemplate(() => new Label());
            var items = new List<object> { "a", "b" };
            var list = new StackLayoutList_New { ItemTemplate = template, ItemsSource = items };
            // The list is changed in place, so the new value only appears after SetItemsSource
            // rebinds the children.
            items[0] = "c";
            list.SetItemsSource();
            UiThread.WaitIdle();
            Assert.Equal("c", list.Children[0].BindingContext);

            var source = new List<object> { "a", "b" };
            var oldList = new StackLayoutList { ItemTemplate = template, IsAllData = true, ItemsSource = source };
            UiThread.WaitIdle();
            // UpdateView runs on the UI thread, and the following assertion checks that it wrote
            // "c" back into the source list.
            UiThread.Run(() => oldList.UpdateView(0, "c"));
            Assert.Equal("c", source[0]);
        }

        // The account keys of the first commit are redacted: blob calls must fail softly (null/false),
        // not throw, so that the callers' own fallbacks (plain HTTP download, Base64 upload) run.
        [Fact]
        public async Task Blob_operations_with_the_redacted_keys_give_null_and_false()
        {
            Settings.GeneralSettingsBlobAccountName = "exampleblob1";
            Settings.GeneralSettingsBlobAccountKey = "<BLOB_ACCOUNT_KEY_1>";
            Assert.False(await DownloadedImageModel.PerformBlobOperation("a.jpg", new byte[] { 1, 2 }));
            Assert.Null(await DownloadedImageModel.GetBlobOperation("http://127.0.0.1:9/user-challenge-mission-photo/a.jpg", "a.jpg"));
        }
    }
}
