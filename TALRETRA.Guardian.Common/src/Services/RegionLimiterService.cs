/*
 * Keeps the map inside a rectangular latitude and longitude box. SetRegionLimit stores the
 * south-west and north-east corners and subscribes to visible-region events. Each visible region
 * is clipped to the box; when the clipped area has no width or no height a warning user message is
 * broadcast, otherwise that message is hidden. The warning keeps one id across broadcasts, so
 * hiding and re-showing act on the same message.
 */
using System;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;

namespace TALRETRA.Guardian.Common.Services
{
    public class RegionLimiterService : IDisposable, IRegionLimiterService
    {
        /// <summary>
        /// Assigned only by ClearOutsideRegionNotification, which fills it with the message
        /// service's default view id; NotifyOutsideRegion sends with whatever value is stored.
        /// </summary>
        private string _userMessageViewId;
        public static IRegionLimiterService Instance = new RegionLimiterService();
        private Position _southWestLimit;
        private Position _northEastLimit;
        /// <summary>
        /// One id for the outside-region warning, so repeated warnings replace each other and a
        /// hide removes it.
        /// </summary>
        private Guid _outsideRegionNotificationId = Guid.NewGuid();
        private IDisposable _sub;
        private Feature _excludedOverlay;

        public bool IsRegionLimited { get; set; } = false;

        public void SetRegionLimit(MapRegionGeoJson region, Feature excludedOverlay, Func<string> userMessageGetter)
        {
            // Drops the previous subscription so a second call does not leave two handlers
            // running.
            if (_sub != null)
            {
                _sub.Dispose();
                _sub = null;
            }
            _sub = PubSubBus.Instance.EventStream<MapVisibleRegionEvent>().Subscribe(regionEvent =>
            {
                var isClipped = ClipRequestToAllowedRegion(new MapRegionGeoJson(regionEvent));
                
                if (IsClippedToZero(isClipped))
                {
                    NotifyOutsideRegion(userMessageGetter);
                }
                else
                {
                    ClearOutsideRegionNotification();
                }
            });

            IsRegionLimited = true;
            _southWestLimit = region.SouthWest;
            _northEastLimit = region.NorthEast;
            _excludedOverlay = excludedOverlay;
        }

        public Feature ExcludedOverlay => _excludedOverlay;

        /// <summary>
        /// Returns true when the visible region reaches beyond the limit on any side, and false
        /// when no limit is set or the region fits inside the box.
        /// </summary>
        public bool IsOutsideRegionAllowed(MapVisibleRegionEvent region)
        {
            if (!IsRegionLimited)
            {
                return false;
            }

            if (region.SouthWest.Latitude < _southWestLimit.Latitude || region.SouthWest.Longitude < _southWestLimit.Longitude)
            {
                return true;
            }

            if (region.NorthEast.Latitude > _northEastLimit.Latitude || region.NorthEast.Longitude > _northEastLimit.Longitude)
            {
                return true;
            }
            
            return false;
        }

        public void NotifyOutsideRegion(Func<string> userMessageGetter)
        {
            var result = new UserMessageEvent(_userMessageViewId)
            {
                Id = _outsideRegionNotificationId,
                Icon = "warning.png",
                Text = userMessageGetter.Invoke()
            }.Broadcast();

            // Keeps the id carried by the broadcast event, so the next hide or warning targets the
            // same message.
            _outsideRegionNotificationId = result.Id;
        }
        
        private void ClearOutsideRegionNotification()
        {
            if (String.IsNullOrEmpty(_userMessageViewId))
            {
                _userMessageViewId = UserMessageService.Instance.GetDefaultUserMessageViewId();
            }
            new UserMessageEvent(_userMessageViewId) {Id = _outsideRegionNotificationId, Action = MessageAction.Hide}.Broadcast();
        }

        /// <summary>
        /// Exact equality works because ClipRequestToAllowedRegion sets both edges to the same
        /// limit value when the requested region lies wholly outside the box on that axis.
        /// </summary>
        public bool IsClippedToZero(MapRegionGeoJson clippedRegion)
        {
            if (clippedRegion.NorthEast.Longitude == clippedRegion.SouthWest.Longitude)
            {
                return true;
            }

            if (clippedRegion.SouthWest.Latitude == clippedRegion.NorthEast.Latitude)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Clamps each edge into the box, also pulling the opposite edge in when it lies past the
        /// same limit. With limits south-west (10, 20) and north-east (12, 24) as (latitude,
        /// longitude), a request from (13, 21) to (15, 23) gets north 15 clamped to 12 and south 13
        /// pulled to 12, giving zero height.
        /// </summary>
        public MapRegionGeoJson ClipRequestToAllowedRegion(MapRegionGeoJson requestedRegion)
        {
            var rLongEast = requestedRegion.NorthEast.Longitude;
            var rLatNorth = requestedRegion.NorthEast.Latitude;
            var rLongWest = requestedRegion.SouthWest.Longitude;
            var rLatSouth = requestedRegion.SouthWest.Latitude;

            if (rLongEast > _northEastLimit.Longitude)
            {
                rLongEast = _northEastLimit.Longitude;
                if (rLongWest > _northEastLimit.Longitude)
                {
                    rLongWest = _northEastLimit.Longitude;
                }
            }

            if (rLongWest < _southWestLimit.Longitude)
            {
                rLongWest = _southWestLimit.Longitude;
                if (rLongEast < _southWestLimit.Longitude)
                {
                    rLongEast = _southWestLimit.Longitude;
                }
            }

            if (rLatNorth > _northEastLimit.Latitude)
            {
                rLatNorth = _northEastLimit.Latitude;
                if (rLatSouth > _northEastLimit.Latitude)
                {
                    rLatSouth = _northEastLimit.Latitude;
                }
            }

            if (rLatSouth < _southWestLimit.Latitude)
            {
                rLatSouth = _southWestLimit.Latitude;
                if (rLatNorth < _southWestLimit.Latitude)
                {
                    rLatNorth = _southWestLimit.Latitude;
                }   
            }

            return new MapRegionGeoJson
            {
                NorthEast = new Position(rLatNorth, rLongEast),
                SouthWest = new Position(rLatSouth, rLongWest)
            };
        }

        /// <summary>
        /// Only ends the subscription; the stored limits and IsRegionLimited keep their values.
        /// </summary>
        public void Dispose()
        {
            _sub?.Dispose();
        }
    }
}
