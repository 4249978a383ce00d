/*
 * Keeps a local folder of car type icons, one SVG file per type id. Download fetches every missing
 * icon at the same time, gathers the valid ones in a concurrent dictionary, and writes the files
 * only after all fetches finish. GetCarIcon builds the path used both for that check and by
 * readers.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using static Lormenex.Mobile.Core.Services.DataService;
using Lormenex.Mobile.Core;

namespace Lormenex.Mobile.Models
{
    public class CarIconRepository
    {
        /// <summary>
        /// {id} is replaced with the type id, e.g. 7 gives Car_7.svg.
        /// </summary>
        private const string _carTemplate = "Car_{id}.svg";

        public static async Task Download(int[] carTypes, CancellationToken cts)
        {
            if (!FileManager.ExistFolder(ConfigurationManager.ApplicationLocalFolder, ConfigurationManager.CarIconsFolderName)) {
                FileManager.CreateFolder(ConfigurationManager.ApplicationLocalFolder, ConfigurationManager.CarIconsFolderName);
            }
            ConcurrentDictionary<int, string> tmpTypes = new ConcurrentDictionary<int, string>();

            List<Task> tasks = new List<Task>();
            foreach (var carType in carTypes) {
                if (!File.Exists(GetCarIcon(carType))) {
                    tasks.Add(Task.Run(async () =>
                    {
                        var image = await CommonDataService.GetCarImageData(carType, cts);
                        if (image.IsValid) {
                            // If the array repeats a type id, TryAdd keeps the first result;
                            // invalid responses are dropped and leave no file.
                            tmpTypes.TryAdd(carType, image.Data);
                        }
                    }));
                }
            }
            // If any fetch throws or is cancelled, WhenAll rethrows and nothing below runs, so no
            // icon from this call is written.
            await Task.WhenAll(tasks);

            foreach (var iconData in tmpTypes) {
                if (!FileManager.ExistFile(GetCarIcon(iconData.Key))) {
                    // The icon text is stored as ASCII bytes.
                    var bytes = Encoding.ASCII.GetBytes(iconData.Value);
                    FileManager.CreateFile(bytes, Path.Combine(ConfigurationManager.ApplicationLocalFolder, ConfigurationManager.CarIconsFolderName), _carTemplate.Replace("{id}", iconData.Key.ToString()));
                }
            }
        }
        public static string GetCarIcon(int carTypeId)
            => Path.Combine(ConfigurationManager.ApplicationLocalFolder,
                                    ConfigurationManager.CarIconsFolderName,
                                    _carTemplate.Replace("{id}", carTypeId.ToString()));
    }
}
