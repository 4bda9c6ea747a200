namespace TALRETRA.Guardian.Common.PubSub
{
	/// <summary>
	/// Sent after Settings.Env has been switched; the new environment is read from Settings.
	/// </summary>
	public class EnvironmentChangedEvent : PubSubEventBase<EnvironmentChangedEvent>
	{
	}
}
