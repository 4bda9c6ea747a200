/*
 * Renders a Xamarin.Forms custom map on Android Google Maps and connects it to the app's pub/sub
 * events. `OnElementChanged` waits for the native map and then subscribes to native taps and to
 * bus events for camera moves, search pins, selection, refresh requests, the user location layer
 * and tile overlays. GeoJSON features from the forms map's `GeoJsonItems` are drawn as native
 * shapes and kept in a two-way cache: feature id to shapes, and shape id to feature. Tap
 * hit-testing and selection highlighting both read that cache. Visible-region changes broadcast
 * region and scale events, and a first request made before the map exists is replayed once the map
 * arrives. All subscriptions share one composite disposable that is released in `Dispose`.
 */
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using Xamarin.Forms.Platform.Android;
using Xamarin.Essentials;
using NetTopologySuite.Geometries;
using TALRETRA.Guardian.Common.Controls;
using TALRETRA.Guardian.Common;
using TALRETRA.Guardian.Common.PubSub;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using GeoJSON.Net;
using TALRETRA.Guardian.Common.Drawing;
using TALRETRA.Guardian.Common.Extensions;
using NetTopologySuite;
using TALRETRA.Guardian.Droid.Shared.NativeServices;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.PubSub.Map;
using TALRETRA.Guardian.Common.Utilities;
using Polygon = Android.Gms.Maps.Model.Polygon;
using Position = GeoJSON.Net.Geometry.Position;
using GeometryCollection = GeoJSON.Net.Geometry.GeometryCollection;
using Coordinate = NetTopologySuite.Geometries.Coordinate;

namespace TALRETRA.Guardian.Droid.Shared.Renderers
{
	public class CustomMapRenderer : Xamarin.Forms.Maps.Android.MapRenderer
	{
		/// <summary>
		/// Divisor passed to the helper's `DivideOpacity` when dimming deselected circles, polygons
		/// and lines; markers use a fixed alpha instead.
		/// </summary>
		static float FactorToDivideOpacityWhenUnselected = 1.5f;

		/// <summary>
		/// Builds native shapes and adjusts colour opacity, and shares the same feature cache as
		/// this renderer.
		/// </summary>
		readonly GMapsHelpers _mapHelpers;

		/// <summary>
		/// Height of the last layout pass that was forwarded to the base class; starts at 0.
		/// </summary>
		int _lastHeight;

		/// <summary>
		/// Null until the `GetMapAsync` callback fires, so every handler checks it first.
		/// </summary>
		GoogleMap? _currentMap;
		
		/// <summary>
		/// Two-way cache between feature ids and native shapes, filled by `RenderCurrentMapItems`
		/// and read by hit-testing and selection.
		/// </summary>
		readonly CustomMapRendererCache _featureCache = new CustomMapRendererCache();
		/// <summary>
		/// Id of the highlighted feature; null means nothing is selected.
		/// </summary>
		string? _selectedFeatureId;

		/// <summary>
		/// Handed to `CreatePoint` each time a marker is created.
		/// </summary>
		readonly IDictionary<string, Feature> _markerItems = new Dictionary<string, Feature>();

		readonly System.Reactive.Disposables.CompositeDisposable _subscriptions = new System.Reactive.Disposables.CompositeDisposable();

		/// <summary>
		/// Set when a visible-region event was wanted before the native map existed and none had
		/// been sent yet; `OnElementChanged` replays it.
		/// </summary>
		bool _unableToSendInitialVisibleEvent;
		bool _atleastOneVisibleEventSent;
		/// <summary>
		/// Holds the overlays currently on the map, keyed by tile set; it is emptied on every
		/// overlay change.
		/// </summary>
		System.Collections.Concurrent.ConcurrentDictionary<CustomMapTileSet, TileOverlay> TileOverlays { get; } = new System.Collections.Concurrent.ConcurrentDictionary<CustomMapTileSet, TileOverlay>();

		public CustomMapRenderer(Context context) : base(context)
		{
			_mapHelpers = new GMapsHelpers(_featureCache);
		}

		/// <summary>
		/// A changed layout is skipped when its height differs from the last forwarded height by
		/// under 20%. For example, with a last height of 1000, a new height of 900 differs by 100,
		/// which is under 200, so the pass is skipped and 1000 is kept. A new height of 700 differs
		/// by 300, so it is forwarded and stored. Because the stored height starts at 0, the first
		/// changed pass always goes through, and unchanged passes are never skipped.
		/// </summary>
		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			if (changed)
			{
				var height = Math.Abs(bottom - top);

				var difference = Math.Abs(_lastHeight - height);

                if (difference < _lastHeight * 0.2)
                {
                    return;
                }
                

				_lastHeight = height;
			}
			base.OnLayout(changed, left, top, right, bottom);
		}

		protected override void Dispose(bool disposing)
		{
			// Stops map-click and pub/sub handlers before the base renderer tears down the native
			// view.
			_subscriptions.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Moves the camera to the event's position. Events whose non-empty `Target` names a
		/// different map id are ignored, while an empty target applies to every map. A radius
		/// becomes a zoom level; without one, the current zoom is kept.
		/// </summary>
		private void UpdateVisibleRegion(MapLocationEvent locEvent)
		{
			if (_currentMap is null)
				return;

			if (Map is not CustomMap formsMap)
				return;
			if (!string.IsNullOrEmpty(locEvent.Target) && locEvent.Target != formsMap.MapId)
				return;
			

			if (locEvent.RadiusMeters != null)
			{
				var zoomLevel = GetZoomLevelFromMeters(locEvent.RadiusMeters.Value);
				_currentMap.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(locEvent.Lat, locEvent.Lon), zoomLevel));
			}
			else
			{
				_currentMap.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(locEvent.Lat, locEvent.Lon), _currentMap.CameraPosition.Zoom));
			}
		}

		private void UpdateSearchPin(MapSearchEvent searchEvent)
		{
			if (Map is not CustomMap formsMap)
				return;

			// Every pin is cleared first, so the map shows at most the single latest search pin.
			formsMap.Pins.Clear();
			if (searchEvent.ShowSearchPin)
				formsMap.Pins.Add(new Xamarin.Forms.Maps.Pin { Position = new Xamarin.Forms.Maps.Position(searchEvent.Lat, searchEvent.Lon), Label = searchEvent.SearchResultName });
		}

		/// <summary>
		/// This is `async void`, so `base` runs first and the rest resumes when the map-ready
		/// callback completes. Subscriptions and UI settings are applied only if a native map was
		/// obtained.
		/// </summary>
		protected override async void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Maps.Map> e)
		{
			base.OnElementChanged(e);

			_currentMap = await GetNativeMap();
			if (_currentMap is not null)
			{
				Observable.FromEventPattern<EventHandler<GoogleMap.MapClickEventArgs>, GoogleMap.MapClickEventArgs>(
						h => _currentMap.MapClick += h,
						h => _currentMap.MapClick -= h)
					.Subscribe(i => MapClicked(i.EventArgs.Point))
					.AddToCompositeDisposable(_subscriptions);

				// A marker tap is reported as a map tap at the marker's position, so both go
				// through the same hit-test.
				Observable.FromEventPattern<EventHandler<GoogleMap.MarkerClickEventArgs>, GoogleMap.MarkerClickEventArgs>(
						h => _currentMap.MarkerClick += h,
						h => _currentMap.MarkerClick -= h)
					.Subscribe(i => MapClicked(i.EventArgs.Marker.Position))
					.AddToCompositeDisposable(_subscriptions);

				PubSubEventBase<MapLocationEvent>.Subscribe(UpdateVisibleRegion)
					.AddToCompositeDisposable(_subscriptions);

				PubSubEventBase<MapSearchEvent>.Subscribe(UpdateSearchPin)
					.AddToCompositeDisposable(_subscriptions);

				PubSubEventBase<MapItemSelectedEvent>.Subscribe(x =>
				{
					// Selection events raised off the main thread are dropped, not marshalled.
					if (!IsOnMainThread())
					{
						return;
					}

					UpdateItemsBasedOnSelection(x.Item?.Id);
				})
				.AddToCompositeDisposable(_subscriptions);

				// Re-broadcasts the visible region on request, for this map only when `Target`
				// names it, or for every map when `Target` is empty.
				PubSubEventBase<UpdateMapEvent>.Subscribe(x =>
				{
					if (!IsOnMainThread())
					{
						return;
					}

					var customMap = Map as CustomMap;
					if (customMap is null)
					{ 
						customMap = Map as CustomMap;
					}

					if (!string.IsNullOrEmpty(x.Target))
					{
						if(customMap?.MapId != x.Target)
						{
							return;
						}
					}
					RaiseUpdatedVisibleRegionEvent();
				})
				.AddToCompositeDisposable(_subscriptions);

				PubSubEventBase<ShowUserLocationChangeEvent>.Subscribe(x =>
				{
					if (_currentMap is null)
						return;

					// The location dot and its button follow the permission flag together.
					_currentMap.MyLocationEnabled = x.HasPermission;
					_currentMap.UiSettings.MyLocationButtonEnabled = x.HasPermission;
				})
				.AddToCompositeDisposable(_subscriptions);

				PubSubEventBase<MapOverlayChangedEvent>.Subscribe(mapChanged =>
				{
					if (_currentMap == null)
					{
						return;
					}

					// Every existing overlay is removed before a new one is added, so at most one
					// tile overlay is ever present. Removing while enumerating is allowed on a
					// `ConcurrentDictionary`.
					foreach (var tileOverlay in TileOverlays)
					{
						tileOverlay.Value.Remove();
						TileOverlays.Remove(tileOverlay.Key, out _);
					}
					string? urlTemplate = null;
					float opacity = 0;
					int mapType = GoogleMap.MapTypeNormal;
					switch (mapChanged.TileSet)
					{
						case CustomMapTileSet.Default:
							
							break;
						// The value is passed as transparency, where 0 is fully opaque in Google
						// Maps, so this overlay draws mostly opaque.
						case CustomMapTileSet.GroundLevel:
							opacity = 0.15f;
							urlTemplate = Common.Settings.Settings.GroundLevelTileUrlTemplate;
							break;
					}

					_currentMap.MapType = mapType;

					// The Default tile set leaves the template null, so it only resets the map
					// type; a blank settings value adds nothing either.
					if (!string.IsNullOrWhiteSpace(urlTemplate))
					{
						var tileOverlayOptions = new TileOverlayOptions();
						tileOverlayOptions.InvokeTileProvider(new CustomMapTileProvider(urlTemplate))
							.InvokeTransparency(opacity)
							.InvokeZIndex(9);
						var result = _currentMap.AddTileOverlay(tileOverlayOptions);
						TileOverlays[mapChanged.TileSet] = result;
					}
					
				})
					.AddToCompositeDisposable(_subscriptions);


				_currentMap.UiSettings.RotateGesturesEnabled = false;
				_currentMap.UiSettings.MyLocationButtonEnabled = false;
				_currentMap.UiSettings.TiltGesturesEnabled = false;
				_currentMap.UiSettings.ScrollGesturesEnabled = true;

				// Replays the visible-region event requested before the map was ready.
				if (_unableToSendInitialVisibleEvent)
				{
					_unableToSendInitialVisibleEvent = false;
					RaiseVisibleRegionAndScaleEvents(_currentMap, Map as CustomMap);
				}
			}
		}

		

		/// <summary>
		/// Hit-tests the cached shapes at the tap point, limited to the visible bounds. Coordinates
		/// are built as longitude X and latitude Y to match NetTopologySuite. A `TopologyException`
		/// is broadcast as a tracked error instead of propagating out of the click handler.
		/// </summary>
		void MapClicked(LatLng latLng)
		{
			if (_currentMap is null)
				return;
			try
			{
				new MapTappedEvent
				{
					TappedAtPosition = new Position(latLng.Latitude, latLng.Longitude),
					MapItemsNearTap = NtsHelpers.HitTest(_featureCache.MapShapeToFeatureCache, new Coordinate(latLng.Longitude, latLng.Latitude), _currentMap.Projection.VisibleRegion.LatLngBounds).ToList(),
				}.Broadcast();
			}
			catch (TopologyException topologyEx)
			{
                new TrackErrorEvent("MapClicked", topologyEx, nameof(CustomMapRenderer)).Broadcast();
            }
		}


		/// <summary>
		/// Uses zoom = 16 − log2(radius / 500), rounded. For example, 500 m gives 16, 1000 m gives
		/// 15, and 4000 m gives 16 − 3 = 13, so each doubling of the radius lowers the zoom by one.
		/// A radius of 0 yields positive infinity, which `Convert.ToInt32` rejects with an
		/// `OverflowException`.
		/// </summary>
		int GetZoomLevelFromMeters(double radiusMeter)

		{

			var kms = radiusMeter / 500;

			return Convert.ToInt32(16 - Math.Log(kms) / Math.Log(2));

		}
		


		/// <summary>
		/// Assumes the sender is a `CustomMap`. A `VisibleRegion` change only broadcasts region
		/// events. A `GeoJsonItems` change redraws only once both the items and a visible region
		/// exist.
		/// </summary>
		protected override void OnElementPropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			var customMap = (CustomMap)sender;
			if (e.PropertyName == "VisibleRegion")
			{
				RaiseUpdatedVisibleRegionEvent(customMap);
				return;
			}
			if (customMap.GeoJsonItems is null || customMap.VisibleRegion == null) return;

			if (e.PropertyName == "GeoJsonItems")
			{
				UpdateMapViewItems(customMap);
			}
		}

		/// <summary>
		/// Every cached feature is first reset to its drawing-info opacity, and only then is one
		/// feature selected and the others dimmed. Dimming therefore always starts from base
		/// colours instead of compounding. A null selection leaves everything at base opacity.
		/// `forceUpdate` reapplies the same selection after a redraw, because new shapes start at
		/// base opacity.
		/// </summary>
		void UpdateItemsBasedOnSelection(string? featureId, bool forceUpdate = false)
		{
			if (!forceUpdate && featureId == _selectedFeatureId)
			{
				return;
			}

			_selectedFeatureId = featureId;
			foreach (var id in _featureCache.FeatureIdToMapShapeCache.Keys)
			{
				UpdateItemSelection(id, SelectionAction.Reset);
			}

			if (_selectedFeatureId != null)
			{
				UpdateItemSelection(_selectedFeatureId, SelectionAction.Select);
				foreach (var id in _featureCache.FeatureIdToMapShapeCache.Keys.Where(i => i != _selectedFeatureId))
				{
					UpdateItemSelection(id, SelectionAction.Deselect);
				}
			}
		}


		/// <summary>
		/// Ids without cached shapes are ignored. Shapes change only when the feature has drawing
		/// info, since every case requires `drawingInfo` to be non-null. Markers get alpha 0.33
		/// when deselected and 1 otherwise, while other shapes go through `SetItemOpacity`. Lists
		/// of polygons or polylines are handled element by element.
		/// </summary>
		void UpdateItemSelection(string featureId, SelectionAction selectionAction)
		{
			if (!_featureCache.FeatureIdToMapShapeCache.TryGetValue(featureId, out List<object>? objectsList))
			{
				return;
			}

			foreach (var mapshape in objectsList)
			{
				var f = _featureCache.GetByFeatureId(featureId);
				var drawingInfo = f is null ? null : DrawingHelpers.GetDrawingInfo(f);
				switch (drawingInfo is not null)
				{
					case true when mapshape is Marker marker && marker is not null:
						marker.Alpha = selectionAction == SelectionAction.Deselect ? 0.33f : 1;
						break;
					case true when mapshape is Circle circle:
						SetItemOpacity(drawingInfo, circle.FillColor, color => circle.FillColor = color, selectionAction);
						break;
					case true when mapshape is Polygon polygon:
						SetItemOpacity(drawingInfo, polygon.FillColor, color => polygon.FillColor = color, selectionAction);
						break;
					case true when mapshape is List<Polygon> polygons:
						polygons.ForEach(polygon => SetItemOpacity(drawingInfo, polygon.FillColor, color => polygon.FillColor = color, selectionAction));
						break;
					case true when mapshape is Polyline line:
						SetItemOpacity(drawingInfo, line.Color, color => line.Color = color, selectionAction);
						break;
					case true when mapshape is List<Polyline> lines:
						lines.ForEach(line => SetItemOpacity(drawingInfo, line.Color, color => line.Color = color, selectionAction));
						break;
				}
			}
		}

		/// <summary>
		/// Colours are Android ARGB ints. `Reset` restores the feature's `FillOpacity`. The
		/// null-forgiving operator depends on `UpdateItemSelection` calling this only when drawing
		/// info was found. For polylines, the value passed in is the stroke colour.
		/// </summary>
		void SetItemOpacity(DrawingInfo? drawingInfo, int fillColor, Action<int> setFillColor, SelectionAction selectionAction)
		{
			switch (selectionAction)
			{
				case SelectionAction.Select:
					setFillColor(_mapHelpers.MakeMoreOpaque(fillColor));
					break;
				case SelectionAction.Deselect:
					setFillColor(_mapHelpers.DivideOpacity(fillColor, FactorToDivideOpacityWhenUnselected));
					break;
				case SelectionAction.Reset:
					setFillColor(_mapHelpers.SetOpacity(fillColor, drawingInfo!.FillOpacity));
					break;
			}
		}


		/// <summary>
		/// Matches exact runtime types. Lists are removed element by element through recursion, and
		/// any other object is ignored.
		/// </summary>
		void RemoveShape(object? obj)
		{
			if (obj is null) return;

			var t = obj.GetType();
			if(t == typeof(Polygon))
			{
				((Polygon)obj).Remove();
			}
			else if (t == typeof(Circle))
			{
				((Circle)obj).Remove();
			}
			else if (t == typeof(Marker))
			{
				((Marker)obj).Remove();
			}
			else if (t == typeof(Polyline))
			{
				((Polyline)obj).Remove();
			}
			else if (t == typeof(List<Polyline>))
			{
				((List<Polyline>)obj).ForEach(RemoveShape);
			}
			else if (t == typeof(List<Polygon>))
			{
				((List<Polygon>)obj).ForEach(RemoveShape);
			}
		}


		/// <summary>
		/// Compares the current managed thread id with the id recorded by `App`.
		/// </summary>
		bool IsOnMainThread()
		{
			return Environment.CurrentManagedThreadId == App.MainThreadId;
		}

		/// <summary>
		/// Steps run in this order: remove features missing from the new items, remove non-cached
		/// features so they are drawn afresh, draw whatever has no shapes yet, then reapply the
		/// current selection to the new shapes.
		/// </summary>
		void UpdateMapViewItems(CustomMap formsMap)
		{
			if (_currentMap is null)
				return;

			var nativeMap = _currentMap;

			RemoveOldMapItems(formsMap);

			RemoveDynamicItems();

			// Draw new ones
			RenderCurrentMapItems(formsMap.GeoJsonItems, nativeMap);
			if(_selectedFeatureId is not null)
			{
				UpdateItemsBasedOnSelection(_selectedFeatureId, true);
			}
		}

		#region GoogleMap Helper Methods

		/// <summary>
		/// Wraps the Java map-ready callback in a task. `TrySetResult` ignores any callback after
		/// the first. Zoom controls and the location button are turned off before callers receive
		/// the map.
		/// </summary>
		Task<GoogleMap> GetNativeMap()
		{
			var tcs = new TaskCompletionSource<GoogleMap>();
			Control.GetMapAsync(new MapReadyCallBack(googleMap =>
			{
				googleMap.UiSettings.ZoomControlsEnabled = false;
				googleMap.UiSettings.MyLocationButtonEnabled = false;
				
				tcs.TrySetResult(googleMap);
			}));
			return tcs.Task;
		}

		/// <summary>
		/// Without a native map, it only notes a missed event if none has ever been sent, so later
		/// failures are not replayed. If `Map` is not a `CustomMap`, the passed control is used
		/// instead.
		/// </summary>
		void RaiseUpdatedVisibleRegionEvent(CustomMap? customMapControl = null)
		{
			var nativeMap = _currentMap;
			if (nativeMap is null)
			{
				if (!_atleastOneVisibleEventSent)
				{
					_unableToSendInitialVisibleEvent = true;
				}
				return;
			}
			var customMap = Map as CustomMap;
			if (customMap is null)
			{
				if (customMapControl is not null)
				{
					customMap = customMapControl;
				}
				else
				{
					return;
				}
			}
			_atleastOneVisibleEventSent = true;
			_unableToSendInitialVisibleEvent = false;
			RaiseVisibleRegionAndScaleEvents(nativeMap, customMap);
		}

		/// <summary>
		/// Broadcasts the region's corners and centre, tagged with the map id, then broadcasts the
		/// matching scale.
		/// </summary>
		private void RaiseVisibleRegionAndScaleEvents(GoogleMap nativeMap, CustomMap customMap)
		{
			var visibleRegion = nativeMap.Projection.VisibleRegion;
			new MapVisibleRegionEvent
			{
				NorthEast = new Position(visibleRegion.LatLngBounds.Northeast.Latitude, visibleRegion.LatLngBounds.Northeast.Longitude),
				SouthWest = new Position(visibleRegion.LatLngBounds.Southwest.Latitude, visibleRegion.LatLngBounds.Southwest.Longitude),
				Center = new Position(visibleRegion.LatLngBounds.Center.Latitude, visibleRegion.LatLngBounds.Center.Longitude),
				Target = customMap.MapId,
			}.Broadcast();

			new MapScaleChangeEvent
			{
				CustomMapScale = CalculateMapScale(visibleRegion)
			}.Broadcast();
		}

		/// <summary>
		/// Gives metres per device-independent pixel along the top edge of the visible region,
		/// using the full display width. For example, a 1080 px wide screen at density 2.5 is 432
		/// dp; a top edge of 4320 m then gives 10 m per dp.
		/// </summary>
		public static CustomMapScale CalculateMapScale(VisibleRegion visibleRegion)
		{
			var lat1 = visibleRegion.FarLeft.Latitude;
			var lon1 = visibleRegion.FarLeft.Longitude;
			var lat2 = visibleRegion.FarRight.Latitude;
			var lon2 = visibleRegion.FarRight.Longitude;
			var dp = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;
			var meterDistance = MapScaleHelper.DistanceFromPoints(lat1, lon1, lat2, lon2);
			var metersPerDp = meterDistance / dp;

			return new CustomMapScale(metersPerDp);
		}


		/// <summary>
		/// Features flagged `ShouldCache == false` are removed on every refresh, so
		/// `RenderCurrentMapItems` redraws them from the new data.
		/// </summary>
		void RemoveDynamicItems()
		{
			var deletedFeatures = _featureCache.FeatureIdToFeatureCache.Values
				.AsAAFeature()
				.Where(x => x.ShouldCache == false)
				.Select(x => x.Id)
				.ToList();
			RemoveFeaturesFromMapAndCache(deletedFeatures);
		}

		/// <summary>
		/// Selects ids that are in the cache but absent from the new `GeoJsonItems`.
		/// </summary>
		void RemoveOldMapItems(CustomMap formsMap)
		{
			var deletedFeatures = _featureCache.FeatureIdToFeatureCache.Keys.Select(i => i)
				            .Except(formsMap.GeoJsonItems.Select(i => i.Id))
				            .ToList();
			RemoveFeaturesFromMapAndCache(deletedFeatures);
        }

		/// <summary>
		/// For each id, native shapes are removed from the map before its cache entries are
		/// dropped.
		/// </summary>
		void RemoveFeaturesFromMapAndCache(IEnumerable<string> deletedFeatures)
		{
			foreach (var item in deletedFeatures)
			{
				var objToRemove = _featureCache.GetMapShapeByFeatureId(item);
				RemoveShapes(objToRemove);
				_featureCache.RemoveFeatureFromAllCaches(item);
			}
		}

		void RemoveShapes(List<object>? mapShapeList)
		{
			if (mapShapeList is null)
			{
				return;
			}
			foreach (var item in mapShapeList)
			{
				RemoveShape(item);
			}
		}


		/// <summary>
		/// Only the top-level call repopulates the feature cache. A feature that already has shapes
		/// is skipped, unless it is being drawn from inside a geometry collection. A collection
		/// always removes its old shapes and redraws each member geometry as a feature with the
		/// parent's id and properties, so every member's shapes map back to the parent feature.
		/// </summary>
		void RenderCurrentMapItems(IEnumerable<Feature> mapItems, GoogleMap nativeMap, bool isInsideGeoCollection = false)
		{
			if (!isInsideGeoCollection)
			{
				_featureCache.PopulateItemCache(mapItems);
			}

			foreach (var feature in mapItems)
			{
				//GeometryCollection
				if (feature.Geometry.Type == GeoJSONObjectType.GeometryCollection)
				{
					var geoCollection = feature.Geometry as GeometryCollection;

					var objToRemove = _featureCache.GetMapShapeByFeatureId(feature.Id);
					if (objToRemove != null)
					{
						foreach (var item in objToRemove)
						{
							RemoveShape(item);
						}
						objToRemove.Clear();
					}

					RenderCurrentMapItems(geoCollection!.Geometries.Select(x => new Feature(x, feature.Properties, feature.Id)), nativeMap, true);
				}
				else if (isInsideGeoCollection || !_featureCache.FeatureIdToMapShapeCache.ContainsKey(feature.Id))
				{
					switch (feature.Geometry.Type)
					{
						// The whole list is stored as one shape entry for the feature, matching
						// the `List<Polygon>` case in `UpdateItemSelection`, while each polygon id
						// maps back to the feature.
						case GeoJSONObjectType.MultiPolygon:
							var multipoly = _mapHelpers.CreateMultiPoly(nativeMap, feature.Geometry, feature);
							_featureCache.AddFeatureToMapShape(feature.Id, multipoly);
							foreach (var polygon in multipoly)
							{
								_featureCache.AddMapShapeToFeature(polygon.Id, feature);
							}
							break;
						case GeoJSONObjectType.Polygon:
							var polygon1 = _mapHelpers.CreatePolygonOverlay(nativeMap, feature.Geometry, feature);
							_featureCache.AddMapShapeToFeature(polygon1.Id, feature);
							_featureCache.AddFeatureToMapShape(feature.Id, polygon1);

							break;
						case GeoJSONObjectType.LineString:

							var polyline = _mapHelpers.CreateLineString(nativeMap, feature.Geometry, feature);
							_featureCache.AddMapShapeToFeature(polyline.Id, feature);
							_featureCache.AddFeatureToMapShape(feature.Id, polyline);
							break;
						case GeoJSONObjectType.MultiLineString:
							// Each polyline is stored as its own shape entry and mapped back to
							// the feature.
							var polylines = _mapHelpers.CreateMultiLineString(nativeMap, feature.Geometry, feature);
							foreach(var line in polylines)
							{
								_featureCache.AddMapShapeToFeature(line.Id, feature);
								_featureCache.AddFeatureToMapShape(feature.Id, line);
							}

							break;
						// A point gets a circle when it has a radius, and a marker only at top
						// level when its category is `"groundHazard"`. It can therefore get both
						// shapes, one, or none.
						case GeoJSONObjectType.Point:
							if (GMapsHelpers.GetRadius(feature) != null)
							{
								var circle = _mapHelpers.CreateCircle(nativeMap, feature.Geometry, feature);
								_featureCache.AddMapShapeToFeature(circle.Id, feature);
								_featureCache.AddFeatureToMapShape(feature.Id, circle);
							}
							if (!isInsideGeoCollection && feature.AsAAFeature().Category == "groundHazard")
							{
								var marker = _mapHelpers.CreatePoint(nativeMap, feature.Geometry, feature, _markerItems);
								_featureCache.AddMapShapeToFeature(marker.Id, feature);
								_featureCache.AddFeatureToMapShape(feature.Id, marker);
							}
							break;
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Adapts a .NET delegate to the Java `IOnMapReadyCallback` interface, which is why it
		/// derives from `Java.Lang.Object`.
		/// </summary>
		public class MapReadyCallBack : Java.Lang.Object, IOnMapReadyCallback
		{
			readonly Action<GoogleMap> _action;

			public MapReadyCallBack(Action<GoogleMap> todo)
			{
				_action = todo;
			}

			public void OnMapReady(GoogleMap googleMap)
			{
				_action(googleMap);
			}
		}

		/// <summary>
		/// `Select` makes a shape more opaque, `Deselect` dims it, and `Reset` restores the opacity
		/// from its drawing info.
		/// </summary>
		enum SelectionAction
		{
			Select,
			Deselect,
			Reset
		}
	}
}
