/*
 * Device kinds numbered from 1; zero matches no named member.
 */
namespace BrimeNo.IxvaTix
{
    public enum DeviceCategory
    {
        MANAGER_DEVICE = 1,
        MODULE_CONTROLLER = 2,
        CARD_READER_DEVICE = 3,
        INPUT_DEVICE = 4,
        OUTPUT_DEVICE = 5
    }
}
