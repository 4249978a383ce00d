/*
 * Builds map pin bitmaps from bundled images: fixed cluster and route icons, plus a vehicle pin
 * chosen from connection state, motion and heading. The vehicle pin is rendered from a
 * RegnumberPinView that pairs the given title with the chosen image name, so each call creates a
 * new view-based descriptor.
 */
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Core.Map.IconViews;
using Maui.GoogleMaps;

namespace Lormenex.Mobile.Core.Map;

public class PintypeHelper
{
    public static BitmapDescriptor GetMicroClusterImage()
    {
        return BitmapDescriptorFactory.FromBundle(ImageConstants.CLUSTER_MICRO);
    }

    public static BitmapDescriptor GetSmallClusterImage()
    {
        return BitmapDescriptorFactory.FromBundle(ImageConstants.CLUSTER_SMALL);
    }

    public static BitmapDescriptor GetMediumClusterImage()
    {
        return BitmapDescriptorFactory.FromBundle(ImageConstants.CLUSTER_MEDIUM);
    }

    public static BitmapDescriptor GetLargeClusterImage()
    {
        return BitmapDescriptorFactory.FromBundle(ImageConstants.CLUSTER_LARGE);
    }

    public static BitmapDescriptor GetXLargeClusterImage()
    {
        return BitmapDescriptorFactory.FromBundle(ImageConstants.CLUSTER_EXTRALARGE);
    }

    /// <summary>
    /// Each of these properties calls FromBundle again on every read; no descriptor is cached.
    /// </summary>
    public static BitmapDescriptor RouteFrom => BitmapDescriptorFactory.FromBundle(ImageConstants.ROUTE_FROM);
    public static BitmapDescriptor RouteTo => BitmapDescriptorFactory.FromBundle(ImageConstants.ROUTE_TO);
    public static BitmapDescriptor Parking => BitmapDescriptorFactory.FromBundle(ImageConstants.PARKING);
    public static BitmapDescriptor ArrowDirection => BitmapDescriptorFactory.FromBundle(ImageConstants.ARROW_DIRECTION);

    public static BitmapDescriptor GetPinImageType(bool carLostConnection, string title, bool isMoving, double direction)
    {
        string image;
        // A lost connection takes priority: the stop image is used whatever isMoving and direction
        // are.
        if (carLostConnection)
        {
            image = ImageConstants.PIN_STOP;
        }
        else
        {
            if (!isMoving)
            {
                image = ImageConstants.PIN_STOP_ACTIVE;
            }
            else
            {
                // The heading passes through MathHelper.Round with 45 and is cast to int. The
                // switch then matches multiples of 45 from 0 to 360.
                int dir = (int)MathHelper.Round(direction, 45);
                switch (dir)
                {
                    case 0:
                        image = ImageConstants.PIN_DIRECTION_0;
                        break;
                    case 45:
                        image = ImageConstants.PIN_DIRECTION_45;
                        break;
                    case 90:
                        image = ImageConstants.PIN_DIRECTION_90;
                        break;
                    case 135:
                        image = ImageConstants.PIN_DIRECTION_135;
                        break;
                    case 180:
                        image = ImageConstants.PIN_DIRECTION_180;
                        break;
                    case 225:
                        image = ImageConstants.PIN_DIRECTION_225;
                        break;
                    case 270:
                        image = ImageConstants.PIN_DIRECTION_270;
                        break;
                    case 315:
                        image = ImageConstants.PIN_DIRECTION_315;
                        break;
                    // 360 and every unmatched value fall back to the 0 image; a result of -45 or
                    // 400, for example, would show PIN_DIRECTION_0.
                    case 360:
                        image = ImageConstants.PIN_DIRECTION_0;
                        break;
                    default:
                        image = ImageConstants.PIN_DIRECTION_0;
                        break;
                }
            }
        }

        // The title becomes RegNumber and the image name becomes Image. FromView receives a
        // factory delegate rather than a built view.
        return BitmapDescriptorFactory.FromView(() => new RegnumberPinView(title, image));
    }
}
