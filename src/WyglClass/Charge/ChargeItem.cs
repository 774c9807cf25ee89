namespace WyglClass.Charge
{
    /// <summary>
    /// 收费项目(Wygl_Charge_ChargeItem)
    /// </summary>
    public class ChargeItem
    {
    }
}
