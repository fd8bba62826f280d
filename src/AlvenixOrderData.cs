/*
 * Holds the fields of a purchase order in an abstract base and builds two concrete orders on top
 * of it. AlvenixOrderData copies an existing order through the copy constructor and adds the
 * player's guid and role name, read from GameLayer.RoleSystem. CommonOrderData is built from raw
 * values and logs itself as soon as it is created. Each ToString joins labeled fields with '|'
 * separators for logging.
 */
using UnityEngine;


public abstract class OrderData
{
	public string orderId;
	public int consumeType;
	public int rechargeId;
	public int promotionId;
	public string payId;
	public string realPrice;
	public string commodityAmount;
	public OrderData(string orderId, int consumeType, int rechargeId, int promotionId, string payId, string realPrice, string commodityAmount)
	{
		this.orderId = orderId;
		this.consumeType = consumeType;
		this.rechargeId = rechargeId;
		this.promotionId = promotionId;
		this.payId = payId;
		this.realPrice = realPrice;
		this.commodityAmount = commodityAmount;
	}

	/// <summary>
	/// Copies every field from another order, so a subclass can wrap any existing OrderData; a null
	/// orderData throws on the first field read.
	/// </summary>
	public OrderData(OrderData orderData)
	{
		this.orderId = orderData.orderId;
		this.consumeType = orderData.consumeType;
		this.rechargeId = orderData.rechargeId;
		this.promotionId = orderData.promotionId;
		this.payId = orderData.payId;
		this.realPrice = orderData.realPrice;
		this.commodityAmount = orderData.commodityAmount;
	}

	public override string ToString()
	{
		return "orderID:" + orderId + "|consumeType:" + consumeType + "|rechargeID:" + rechargeId + "|PromotionID:" + promotionId + "|payID:" + payId + "|realprice:" + realPrice + "|commodityAmount:" + commodityAmount;
	}
}

public class AlvenixOrderData : OrderData
{
	public string appUid;
	public string productName;
	public string userName;
	
	/// <summary>
	/// Player fields are read once here, so the role system must already hold the current player;
	/// later role changes don't reach this object.
	/// </summary>
	public AlvenixOrderData(string productName,OrderData orderData):base(orderData)
	{
		appUid = GameLayer.RoleSystem.guid.ToString();
		this.productName = productName;
		userName = GameLayer.RoleSystem.roleName;
	}

	/// <summary>
	/// Returns realPrice under a second name; it is the same string, not a computed total.
	/// </summary>
	public string amount{
		get{
			return realPrice;
		}
	}

	public override string ToString()
	{
		return "appuid:" + appUid + "|productName:" + productName + "|userName:" + userName + base.ToString();
	}

}

public class CommonOrderData : OrderData
{
	

	/// <summary>
	/// Overload without a promotion: promotionId goes to the base as 0. The argument order differs
	/// from the base constructor, with payId placed before orderId.
	/// </summary>
	public CommonOrderData(int consumeType, int rechargeId, string payId, string orderId, string realPrice, string commodityAmount) : base(orderId, consumeType, rechargeId, 0, payId, realPrice, commodityAmount)
	{
		Debug.Log(ToString());
	}

	public CommonOrderData(int consumeType, int rechargeId, int promotionId, string payId, string orderId, string realPrice, string commodityAmount) : base(orderId, consumeType, rechargeId, promotionId, payId, realPrice, commodityAmount)
	{
        Debug.Log(ToString());
	}
	
	public override string ToString()
	{
		return base.ToString();
	}
}
