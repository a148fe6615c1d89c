/*
 * Holds one purchasable recharge item as mapped from JSON, together with its reward units and
 * helpers for display and purchase limits. A limit above zero marks a limited item whose remaining
 * count is limit minus buy_times.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 充值项数据
/// </summary>
[Serializable]
public class RechargeCommodityDataVo
{
   public string recharge_id; // 充值项ID
   public string product_id; // 充值商品ID
   public int recharge_type; // 充值段商品类型
   public string recharge_name; // 充值有名称
   public string description; // 充值商品描述
   public int recharge_price; // 充值商品价格
   public string recharge_pic; // 充值商品展示图
   public int validity; // 生效类型：0-永久生效，1-月卡（不累积，会替换之前的相同类型）
   public int limit; // 如果日限购，显示次数，其他情况不显示
   public int buy_times; // 已经购买的次数
   public long expire_time; // 购买的礼包按天购买时，有过期时间字段，其余没有此项
   public long start_time; // 有开始结算时间，结束结算时间，单位是秒，客户端需要，显示倒计时结束自行隐藏
   public long end_time; // 该商品是否正在促销 0时间内为正在促销
   public int is_bonus; // 是否正在促销 1：正在促销；0：没有促销
   public int sort; // 商品排序

   public List<CRUnit> CRUnits = new List<CRUnit>();
   
   public bool IsBonus    // 该商品是否正在促销 
   {
      get
      {
         return is_bonus == 1;
      }
   }

   public bool IsLimitProduct
   {
      get
      {
         return limit > 0;
      }
   }

   public int CanBuyCount
   {
      get
      {
         // Example: limit 3 and buy_times 1 give 2. The result is only meaningful when limit is
         // above zero.
         return limit - buy_times;
      }
   }

   public bool CanBuy
   {
      get
      {
         // Items with limit 0 or below can always be bought; limited items need a remaining count
         // above zero.
         return  (limit <= 0 || (limit > 0 && CanBuyCount > 0));
      }
   }

   public float Price
   {
      get
      {
         // The price is stored in hundredths, so 648 gives 6.48.
         return recharge_price * 1.0f / 100f;
      }
   }
}
