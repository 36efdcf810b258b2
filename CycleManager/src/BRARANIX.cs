namespace BRARANIX
{
	/// <summary>
	/// The mailslot helper CycleManager calls as BRARANIX.mailslot: the quatetra one (036).
	/// </summary>
	public class mailslot : quatetra.mailslot
	{
	}
}
