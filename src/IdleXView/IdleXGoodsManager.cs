/*
 * Turns a floor index into the goods image name, box image name and display name. Each method
 * splits the index into remainder and quotient by 6. For example, floor 8 gives remainder 2 and
 * quotient 1, so the image is "ix_woker_goods_21" and the name key is 2 * 10 + 1 = 21, which is
 * "Chicken".
 */
using System.Collections.Generic;
using GameUtil;
using UnityEngine;

namespace IdleXView
{
    public class IdleXGoodsManager : Singleton<IdleXGoodsManager>
    {
        private const string IDLEX_GOODS_BOX_IMG_NAME = "ix_woker_goods_box_";
        private const string IDLEX_GOODS_IMG_NAME = "ix_woker_goods_";
        
        private readonly Dictionary<int, string> GoodsNameDictionary = new Dictionary<int, string>()
        {
            {0, "Banana"}, {1, "Watermelon"}, {2, "Blueberry"}, {3, "Grape"},
            {4, "Strawberry"},
            {10, "Cookies"}, {11, "Bread"}, {12, "Donut"}, {13, "Puff"},
            {14, "Cake"},
            {20, "Beef"}, {21, "Chicken"}, {22, "Fish"}, {23, "Shrimp"}, {24, "Crab"},
            {30, "Hat"}, {31, "Shoes"}, {32, "T-shirt"}, {33, "Pants"}, {34, "Coat"},
            {40, "Earring"}, {41, "Necklace"}, {42, "Bracelet"}, {43, "Diamond ring"},
            {44, "Crown"},
            {50, "Calculator"}, {51, "Watch"}, {52, "Camera"}, {53, "IPhone"},
            {54, "Laptop"}
        };

        public Sprite GetGoodsImgSprite(int curFloorIndex)
        {
            return SpriteLoadHelper.LoadSprite("GameView", GetGoodsImgName(curFloorIndex));
        }
        
        public string GetGoodsImgName(int curFloorIndex)
        {
            int remainder = curFloorIndex % 6;
            int quotient = curFloorIndex / 6;

            // The two digits are joined as strings with no separator, so a quotient of 10 or more
            // makes a longer name.
            return IDLEX_GOODS_IMG_NAME + remainder + quotient;
        }
        
        public string GetGoodsBoxImgName(int curFloorIndex)
        {
            int remainder = curFloorIndex % 6;
            int quotient = curFloorIndex / 6;

            return IDLEX_GOODS_BOX_IMG_NAME + remainder + quotient;
        }

        public string GetGoodsName(int curFloorIndex)
        {
            int remainder = curFloorIndex % 6;
            int quotient = curFloorIndex / 6;
            
            // Keys exist only for ones digits 0–4, so any floor index of 30 or more (quotient 5 or
            // higher) throws KeyNotFoundException.
            return GoodsNameDictionary[remainder * 10 + quotient];
        }
    }
}
