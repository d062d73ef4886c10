/*
 * Checks CResource arithmetic. The constructor order is food, wood, gold, stone, repute, and
 * isLargerThan accepts equal amounts: wood 5 against 5 passes.
 */
using game;
using Xunit;

namespace Game.Tests
{
	public class ResourceTests
	{
		[Fact]
		public void addRemoveCopyAndCompare()
		{
			CResource stock = new CResource(10, 5, 3, 2, 1);
			CResource price = new CResource(4, 5, 0, 0, 0);
			Assert.True(stock.isLargerThan(price));
			stock.remove(price);
			Assert.Equal(6, stock.food);
			Assert.Equal(0, stock.wood);
			Assert.Equal(2, stock.stone);
			Assert.Equal(1, stock.repute);
			Assert.False(stock.isLargerThan(price));

			stock.add(RESOURCE_TYPE.E_WOOD, 7);
			stock.add(price);
			Assert.Equal(12, stock.get(RESOURCE_TYPE.E_WOOD));

			CResource copy = new CResource();
			Assert.True(copy.isNull());
			copy.copy(stock);
			// Raising stock's gold after the copy leaves copy.gold at 3, so the copy holds its own
			// values.
			stock.add(RESOURCE_TYPE.E_GOLD, 1);
			Assert.Equal(3, copy.gold);
			Assert.True(copy.isNotNull());
		}
	}
}
