/*
 * Supplies 256-pixel map tiles whose URLs come from a template. The {z}, {x} and {y} placeholders
 * are filled from the requested tile, and {-y} gets the row index counted from the opposite edge
 * of the tile grid.
 */
using System;
using Android.Gms.Maps.Model;
using Java.Net;

namespace TALRETRA.Guardian.Droid.Shared.Renderers
{
    public class CustomMapTileProvider : UrlTileProvider
    {
        private readonly string urlTemplate;

        /// <summary>
        /// Tiles are declared as 256 by 256 pixels.
        /// </summary>
        public CustomMapTileProvider(string urlTemplate) : base(256, 256)
        {
            this.urlTemplate = urlTemplate;
        }

        public override URL GetTileUrl(int x, int y, int z)
        {
            // The result is used only for {-y}; the {y} placeholder keeps the row as requested.
            int reversedY = ConvertTmsToOsmCoordinates(y, z);
            string url = urlTemplate
                .Replace("{z}", z.ToString())
                .Replace("{x}", x.ToString())
                .Replace("{y}", y.ToString())
                .Replace("{-y}", reversedY.ToString());

            // Every tile URL is written to the console as it is requested.
            Console.WriteLine("Getting map tile: " + url);

            return new URL(url);
        }

        private int ConvertTmsToOsmCoordinates(int y, int zoom)
        {
            // At zoom z the grid has 2^z rows, so row y becomes maxY - y - 1. At zoom 3, maxY is 8
            // and row 2 becomes 5.
            int maxY = (1 << zoom);
            int osmY = maxY - y - 1;

            return osmY;
        }
    }
}
