/*
 * Expects Clone to return a copy that compares equal by value. It also expects Equals to take
 * SelectionOrder into account, since changing it on the copy alone breaks the equality.
 */
using PhantomUI.ViewModels;
using Xunit;

namespace PhantomUI.Tests
{
    public class PasswordSymbolViewModelTests
    {
        [Fact]
        public void Clone_IsEqualUntilItsSelectionOrderChanges()
        {
            var symbol = new PasswordSymbolViewModel
            {
                Row = 1,
                Column = 2,
                SymbolCode = "07",
                ImagePath = "sea_07.jpg",
                IsSelected = true,
                SelectionOrder = 2
            };

            var clone = (PasswordSymbolViewModel)symbol.Clone();
            Assert.Equal(symbol, clone);

            clone.SelectionOrder = 1;
            Assert.NotEqual(symbol, clone);
        }
    }
}
