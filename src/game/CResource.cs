/*
 * Holds amounts of five resources (food, wood, gold, repute and stone) and does arithmetic on them
 * by kind. get and add(type, count) map each RESOURCE_TYPE to its field. The whole-set add, remove
 * and isLargerThan loop over AllResources and go through those two. A kind missing from
 * AllResources, or from their switches, is therefore skipped by all of them.
 */
using System;

namespace game
{
	[Serializable]
	public class CResource
	{
		public int food;
		public int wood;
		public int gold;
		public int repute;
		public int stone;

		public static RESOURCE_TYPE[] AllResources = { RESOURCE_TYPE.E_FOOD, RESOURCE_TYPE.E_WOOD, RESOURCE_TYPE.E_GOLD, RESOURCE_TYPE.E_REPUTE, RESOURCE_TYPE.E_STONE };

		public CResource ()
		{
		}

		/// <summary>
		/// The arguments put stone before repute, unlike the field order: new CResource(1, 2, 3, 4,
		/// 5) gives stone 4 and repute 5.
		/// </summary>
		public CResource (int _food, int _wood, int _gold, int _stone, int _repute)
		{
			food = _food;
			wood = _wood;
			gold = _gold;
			stone = _stone;
			repute = _repute;
		}

		public int get (RESOURCE_TYPE type)
		{
			switch (type) {
			case RESOURCE_TYPE.E_FOOD:
				return food;
			case RESOURCE_TYPE.E_WOOD:
				return wood;
			case RESOURCE_TYPE.E_GOLD:
				return gold;
			case RESOURCE_TYPE.E_REPUTE:
				return repute;
			case RESOURCE_TYPE.E_STONE:
				return stone;
			default:
				// A type outside the five cases reads as 0; add ignores such a type.
				return 0;
			}
		}

		public void add (RESOURCE_TYPE type, int count)
		{
			switch (type) {
			case RESOURCE_TYPE.E_FOOD:
				food += count;
				break;
			case RESOURCE_TYPE.E_WOOD:
				wood += count;
				break;
			case RESOURCE_TYPE.E_GOLD:
				gold += count;
				break;
			case RESOURCE_TYPE.E_REPUTE:
				repute += count;
				break;
			case RESOURCE_TYPE.E_STONE:
				stone += count;
				break;
			}
		}

		public void add (CResource res)
		{
			foreach (RESOURCE_TYPE type in AllResources) {
				add (type, res.get (type));
			}
		}

		public void remove (CResource res)
		{
			foreach (RESOURCE_TYPE type in AllResources) {
				// Subtracts each kind with no floor, so an amount can go below zero.
				add (type, -res.get (type));
			}
		}

		public void copy (CResource res)
		{
			food = res.food;
			wood = res.wood;
			gold = res.gold;
			repute = res.repute;
			stone = res.stone;
		}

		/// <summary>
		/// True when there is at least as much of every kind as in res.
		/// </summary>
		public bool isLargerThan (CResource res)
		{
			foreach (RESOURCE_TYPE type in AllResources) {
				// Equal amounts pass, so (1,1,1,1,1) is larger than itself. One kind short is
				// enough to fail.
				if (get (type) < res.get (type)) {
					return false;
				}
			}
			return true;
		}

		public bool isNull ()
		{
			return food == 0 && wood == 0 && gold == 0 && repute == 0 && stone == 0;
		}

		public bool isNotNull ()
		{
			return !isNull ();
		}
	}
}
