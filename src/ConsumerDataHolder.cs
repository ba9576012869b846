/// <summary>
/// Per-instance data of a consumer-room visitor. Visitors earn and show their bonus icons as
/// patients do; the asset gives the visitor's sprites.
/// </summary>
public class ConsumerDataHolder : PatientDataHolder
{
    public PatientSO consumerSO;
}
