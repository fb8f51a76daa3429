/*
 * Checks two rules without Phone. ParseJsonFiles must fill a store from the served musterstadt
 * files and leave both lists null where the files are missing. GetTextColorFromBackground must
 * give white on a dark colour and black on the app's own background.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace ShopApp.Tests
{
    public class RuleTests : IClassFixture<Server> {
        [Fact]
        public async Task ParseJsonFilesFillsTheStoreAndMissingFilesLeaveTheirPartNull() {
            var store = new Store("Musterstadt", Server.Url + "musterstadt/");
            await store.ParseJsonFiles();
            Assert.Equal(("1", true, 1, 2), (store.storeId, store.qrCodeButtonEnabled, store.ordertypes.Count, store.tables.Count));
            Assert.Equal("Tisch 2", store.tables[1].name);

            var missing = new Store("Nirgendwo", Server.Url + "nirgendwo/");
            await missing.ParseJsonFiles();
            Assert.Null(missing.ordertypes);
            Assert.Null(missing.tables);
        }

        [Fact]
        public void TextColourIsWhiteOnDarkAndBlackOnLight() {
            Assert.Equal(Color.White, Settings.GetTextColorFromBackground(Color.FromHex("#202020")));
            Assert.Equal(Color.Black, Settings.GetTextColorFromBackground(Settings.backgroundColor));
        }
    }
}
