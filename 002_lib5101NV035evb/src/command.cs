/*
 * Base for commands sent to the board's microcontroller: each one starts in write mode with an
 * empty payload, and execute returns dynamic so that each subclass picks its own result type.
 */
namespace lib5101NV035_evb
{
    public abstract class Command : Transaction
    {
        public Command(ICommunication io) : base(io, Destination.Microcontroller, Mode.Write)
        {

        }
        public abstract dynamic execute();

        protected enum Codes : byte
        {
            Version = 0,
            reset_adc = 1,
            get_adc_data = 2,
            stop_data_adc = 3,
            rate_test = 4,
            get_sdde_data = 5,
            stop_sdde_data = 6,
            set_reg_get_adc_data = 7,
            get_all_ch_data = 8,
            toggle_clk_source = 9
        }
    }
}
