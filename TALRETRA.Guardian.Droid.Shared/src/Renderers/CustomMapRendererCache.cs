/*
 * Keeps three lookup tables that link GeoJSON features to the map shapes drawn for them: features
 * by feature ID, a feature by shape ID, and shape objects by feature ID. Callers fill the first
 * table with PopulateItemCache and register shape IDs and shape objects as they draw. They can
 * then query by either key and receive null for unknown keys. RemoveFeatureFromAllCaches clears a
 * feature from all three tables.
 */
using GeoJSON.Net.Feature;
using System.Collections.Generic;
using System.Linq;
using TALRETRA.Guardian.Droid.Shared.NativeServices;

namespace TALRETRA.Guardian.Droid.Shared.Renderers
{
    public class CustomMapRendererCache
    {
        public Dictionary<string, Feature> FeatureIdToFeatureCache = new Dictionary<string, Feature>();
        public Dictionary<string, Feature> MapShapeToFeatureCache = new Dictionary<string, Feature>();
        public IDictionary<string, List<object>> FeatureIdToMapShapeCache = new Dictionary<string, List<object>>();

        public void PopulateItemCache(IEnumerable<Feature> features)
        {
            foreach (var feature in features)
            {
                // When features share an ID, the first one added is kept and later ones are
                // skipped rather than throwing.
                if (!FeatureIdToFeatureCache.ContainsKey(feature.Id))
                {
                    FeatureIdToFeatureCache.Add(feature.Id, feature);
                }
            }
        }

        public void AddMapShapeToFeature(string id, Feature feature)
        {
            // A shape ID that is already mapped keeps its original feature.
            if (MapShapeToFeatureCache.ContainsKey(id))
            {
                return;
            }

            MapShapeToFeatureCache.Add(id, feature);
        }

        public void AddMapShapeToFeature(IEnumerable<string> ids, Feature feature)
        {
            foreach (var id in ids)
            {
                AddMapShapeToFeature(id, feature);
            }
        }

        public Feature GetByFeatureId(string id)
        {
            if (!FeatureIdToFeatureCache.ContainsKey(id))
            {
                return null;
            }
            return FeatureIdToFeatureCache[id];
        }

        public Feature GetByShapeId(string id)
        {
            if (!MapShapeToFeatureCache.ContainsKey(id))
            {
                return null;
            }
            return MapShapeToFeatureCache[id];
        }

        public void AddFeatureToMapShape(string featureId, object shape)
        {
            // Shapes accumulate per feature, so adding the same shape twice lists it twice.
            if (FeatureIdToMapShapeCache.ContainsKey(featureId))
            { 
                FeatureIdToMapShapeCache[featureId].Add(shape);
            }
            else
            {
                FeatureIdToMapShapeCache.Add(featureId, new List<object>() { shape });
            }      
        }

        public List<object> GetMapShapeByFeatureId(string featureId)
        {
            if (!FeatureIdToMapShapeCache.ContainsKey(featureId))
            {
                return null;
            }
            // The stored list itself is returned, so a caller that changes it also changes the
            // cache.
            return FeatureIdToMapShapeCache[featureId];
        }

        public void RemoveFeatureFromAllCaches(string featureId)
        {
            if (FeatureIdToMapShapeCache.ContainsKey(featureId))
            {
                var mapShapes = FeatureIdToMapShapeCache[featureId];
                // Shape IDs are derived from the stored shape objects, so this step removes shape
                // entries only for shapes recorded through AddFeatureToMapShape.
                var shapeIds = GMapsHelpers.GetShapeIds(mapShapes);
                foreach (var shapeId in shapeIds)
                {
                    if (MapShapeToFeatureCache.ContainsKey(shapeId))
                    {
                        MapShapeToFeatureCache.Remove(shapeId);
                    }
                }

                FeatureIdToMapShapeCache.Remove(featureId);
            }

            if (FeatureIdToFeatureCache.ContainsKey(featureId))
            {
                FeatureIdToFeatureCache.Remove(featureId);
            }

            // This sweep also catches shape-ID entries whose shape objects were never recorded, by
            // matching on the mapped feature's ID. ToList copies the matches first, because the
            // dictionary cannot be modified while it is being enumerated.
            var items = MapShapeToFeatureCache.Where(kvp => kvp.Value.Id == featureId).ToList();
            foreach(var item in items)
            {
                MapShapeToFeatureCache.Remove(item.Key);
            }
        }
    }
}
