/*
 * Event callback signature whose payload is a StatisticEventArgs.
 */
namespace de.belderio.HORST.Statistic
{
  public delegate void StatisticEventHandler(object sender, StatisticEventArgs args);
}
