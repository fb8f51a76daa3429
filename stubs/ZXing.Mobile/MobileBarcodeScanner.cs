// Stand-in for ZXing.Net.Mobile's camera scanner, which is not served and needs a phone's camera.
// Scan() waits until the host hands in the text of the code held to the camera, or null when the
// host cancels the scan.
using System;
using System.Threading.Tasks;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner {
        static TaskCompletionSource<Result> waitingScan;

        public Task<Result> Scan() {
            waitingScan = new TaskCompletionSource<Result>();
            Console.WriteLine("scanner: open, waiting for a code");
            return waitingScan.Task;
        }

        /// <summary>
        /// The camera read text (null: the user cancelled). Returns false when no scan was waiting.
        /// </summary>
        public static bool CodeRead(string text) {
            var scan = waitingScan;
            waitingScan = null;
            scan?.SetResult(text == null ? null : new Result(text, null, null, BarcodeFormat.QR_CODE));
            return scan != null;
        }
    }
}
