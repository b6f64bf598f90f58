// Stand-in for the host's library exoScanManager: the jaw of an FDI tooth number and the
// position of a tooth along the arch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace exoScanManager {
    public enum Jaws {
        /// <summary>
        /// Text that is no tooth number.
        /// </summary>
        None,
        Upper,
        Lower
    }

    public static class ToothServices {
        /// <summary>
        /// FDI: 11-18 and 21-28 are Upper, 31-38 and 41-48 are Lower, anything else None.
        /// </summary>
        public static Jaws GetJawForTooth(string toothNumber) {
            int tn;
            if (!int.TryParse(toothNumber, out tn) || !IsTooth(tn)) {
                return Jaws.None;
            }

            return tn / 10 <= 2 ? Jaws.Upper : Jaws.Lower;
        }

        public static bool AllToothInSameJaws(List<string> teeth) {
            return teeth.Select(GetJawForTooth).Distinct().Count() <= 1;
        }

        /// <summary>
        /// Position along the arch, 1 to 32: 18...11, 21...28, then 38...31, 41...48, so that
        /// neighbouring teeth have neighbouring positions, across the midline too.
        /// </summary>
        public static int TOOTH_NUMBER_TO_EXTENDED(int toothNumber) {
            if (!IsTooth(toothNumber)) {
                throw new ArgumentOutOfRangeException("toothNumber", toothNumber, "No FDI tooth number");
            }

            int quadrant = toothNumber / 10, tooth = toothNumber % 10;
            // Quadrants 1 and 3 run towards the midline, 2 and 4 away from it.
            return quadrant % 2 == 1 ? (quadrant - 1) * 8 + 9 - tooth : (quadrant - 1) * 8 + tooth;
        }

        public static int TOOTH_NUMBER_FROM_EXTENDED(int extended) {
            if (extended < 1 || extended > 32) {
                throw new ArgumentOutOfRangeException("extended", extended, "No arch position");
            }

            int quadrant = (extended - 1) / 8 + 1, offset = extended - (quadrant - 1) * 8;
            return quadrant * 10 + (quadrant % 2 == 1 ? 9 - offset : offset);
        }

        private static bool IsTooth(int toothNumber) {
            return toothNumber / 10 >= 1 && toothNumber / 10 <= 4 && toothNumber % 10 >= 1 && toothNumber % 10 <= 8;
        }
    }
}
