using System.Collections.Generic;

//商城 mall.bin
public class DMall
{
    public List<ShopItem> ShopItemList = new List<ShopItem>();

    public DMall(OReadData read)
    {
        int n = read.ReadInt();
        for (int i = 0; i < n; i++)
        {
            ShopItemList.Add(new ShopItem(read));
        }
    }

    public class ShopItem
    {
        public int type, ItemState, itemPrice;
        public bool IsLimit;

        public ShopItem(OReadData read)
        {
            type = read.ReadInt();
            IsLimit = read.ReadInt() != 0;
            ItemState = read.ReadInt();
            itemPrice = read.ReadInt();
        }
    }
}
