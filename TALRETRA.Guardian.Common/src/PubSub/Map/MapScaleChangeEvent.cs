/*
 * Event that carries a new custom map scale to its subscribers.
 */
using TALRETRA.Guardian.Common.Controls;

namespace TALRETRA.Guardian.Common.PubSub.Map
{
	public class MapScaleChangeEvent : PubSubEventBase<MapScaleChangeEvent>
	{
		public CustomMapScale CustomMapScale { get; set; }
	}
}
