/*
 * Names storage bus types by fixed integer codes, so a raw code casts straight to its member.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Core.Extensions
{
    public enum StorageBusType
    {
        Unknown         = 0,
        SCSI            = 1,
        ATAPI           = 2,
        ATA             = 3,
        IEEE1394        = 4,
        SSA             = 5,
        FibreChannel    = 6,
        USB             = 7,
        RAID            = 8,
        ISCSI           = 9,
        SAS             = 10,
        SATA            = 11,
        /// <summary>
        /// Codes 12 to 126 have no name, and casting one of them gives an unnamed value.
        /// </summary>
        MaxReserved     = 127
    }
}
