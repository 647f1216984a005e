/*
 * Holds one set of five fingerprint byte buffers, each tied to an ECUIDItem value. Per-item byte
 * lengths come from a static table, and per-item record counts come from a switch. The static
 * constructor fills the length table before any instance exists, and the instance constructor
 * allocates each buffer at its listed length. The indexer maps an ECUIDItem to its buffer, so
 * callers can loop over items instead of naming properties. Both the indexer and
 * GetNumberOfRecordsForItem throw for any item outside these five.
 */
using PRIVIVAN.DNL2.Core.Collections;
using System;
using System.Collections.Generic;
using static RenveVo.WebTool;

namespace RenveVo
{
    public class FingerPrintRecord
    {
        public byte[] fp_boot_blif_cu { get; set; }
        public byte[] fp_appli_blif_cu { get; set; }
        public byte[] fp_calib_blif_cu { get; set; }
        public byte[] fp_calib_naming_blif_cu { get; set; }
        public byte[] fp_enghour_blif_cu { get; set; }


        /// <summary>
        /// Equals the largest count returned by GetNumberOfRecordsForItem; the boot and appli items
        /// return fewer (5 and 10).
        /// </summary>
        public const int NumberOfRecords = 20;

        /// <summary>
        /// Byte length of each item's buffer, assigned once in the static constructor and exposed
        /// only through a getter.
        /// </summary>
        private static ReadOnlyDictionary<ECUIDItem, int> _itemSize;

        public static ReadOnlyDictionary<ECUIDItem, int> ItemSize
        {
            get { return FingerPrintRecord._itemSize; }

        }


        /// <summary>
        /// Each array is sized from ItemSize and starts zero-filled; for example,
        /// FpCalibNamingBlifCu gets 8 bytes and FpEnghourBlifCu gets 4.
        /// </summary>
        public FingerPrintRecord()
        {
            fp_appli_blif_cu = new byte[ItemSize[ECUIDItem.FpAppliBlifCu]];
            fp_boot_blif_cu = new byte[ItemSize[ECUIDItem.FpBootBlifCu]];
            fp_calib_blif_cu = new byte[ItemSize[ECUIDItem.FpCalibBlifCu]];
            fp_calib_naming_blif_cu = new byte[ItemSize[ECUIDItem.FpCalibNamingBlifCu]];
            fp_enghour_blif_cu = new byte[ItemSize[ECUIDItem.FpEnghourBlifCu]];
        }

        /// <summary>
        /// Runs before the type is first used, so ItemSize is filled before any instance
        /// constructor reads it.
        /// </summary>
        static FingerPrintRecord()
        {
            _itemSize = new ReadOnlyDictionary<ECUIDItem, int>(
                                        new Dictionary<ECUIDItem, int>
                                        {
                                            {ECUIDItem.FpAppliBlifCu, 6},
                                            {ECUIDItem.FpBootBlifCu, 6},
                                            {ECUIDItem.FpCalibBlifCu, 6},
                                            {ECUIDItem.FpCalibNamingBlifCu, 8},
                                            {ECUIDItem.FpEnghourBlifCu, 4},
                                        });
        }

        /// <summary>
        /// Count of records kept for an item, separate from its byte length; for example, the boot
        /// item has 5 records of 6 bytes each, 30 bytes in all.
        /// </summary>
        public static int GetNumberOfRecordsForItem(ECUIDItem item)
        {
            switch (item)
            {
                case ECUIDItem.FpBootBlifCu:
                    return 5;
                case ECUIDItem.FpAppliBlifCu:
                    return 10;
                case ECUIDItem.FpCalibBlifCu:
                    return 20;
                case ECUIDItem.FpCalibNamingBlifCu:
                    return 20;
                case ECUIDItem.FpEnghourBlifCu:
                    return 20;
                default:

                    throw new Exception("Invalid item");

            }
        }

        /// <summary>
        /// Same five cases in both accessors; the getter returns the stored array itself, so
        /// writing into it changes this record.
        /// </summary>
        public byte[] this[WebTool.ECUIDItem item]
        {
            get
            {
                switch (item)
                {
                    case ECUIDItem.FpBootBlifCu:
                        return fp_boot_blif_cu;
                    case ECUIDItem.FpAppliBlifCu:
                        return fp_appli_blif_cu;
                    case ECUIDItem.FpCalibBlifCu:
                        return fp_calib_blif_cu;
                    case ECUIDItem.FpCalibNamingBlifCu:
                        return fp_calib_naming_blif_cu;
                    case ECUIDItem.FpEnghourBlifCu:
                        return fp_enghour_blif_cu;
                    default:

                        throw new Exception("Invalid index");

                }
            }
            // Replaces the buffer with the given array reference whatever its length, so it may no
            // longer match ItemSize.
            set
            {
                switch (item)
                {
                    case ECUIDItem.FpBootBlifCu:
                        fp_boot_blif_cu = value;
                        break;
                    case ECUIDItem.FpAppliBlifCu:
                        fp_appli_blif_cu = value;
                        break;
                    case ECUIDItem.FpCalibBlifCu:
                        fp_calib_blif_cu = value;
                        break;
                    case ECUIDItem.FpCalibNamingBlifCu:
                        fp_calib_naming_blif_cu = value;
                        break;
                    case ECUIDItem.FpEnghourBlifCu:
                        fp_enghour_blif_cu = value;
                        break;
                    default:

                        throw new Exception("Invalid index");

                }
            }
        }
    }
}
