/*
 * Same analysis contract as the GALREVIA variant, member for member, plus a separate sigma-delta
 * interface. That interface has a settable single-ended flag and get-only STD, MEAN, spur
 * coordinate and spur value. The two interfaces are independent, so an implementation must declare
 * both to offer both.
 */
namespace Demo_ADC.SOLMENIX.Model.adc_lib
{
    public interface IAdcParameters
    {
        double[] DATA { get; set; }

        int Nbit { get; set; }
        int Edc { get; set; }
        int Esig { get; set; }
        int Eharm { get; set; }
        int Nharms { get; set; }
        bool CarrierDetect { get; set; }


        double Fin { get; set; }
        double[] Fin_nyquist { get; set; }
        double Fs { get; set; }
        double Fref { get; set; }
        double Fdiv { get; set; }
        bool SpectralComponent { get; set; }

        double[] Spectrum { get; }
        double[] Spectrum1 { get; }

        double SIGamp_db { get; }
        double SNDR { get; }
        double ENOB { get; }
        double SFDR { get; }
        double SFDRFS { get; }
        double THD { get; }
        double SNR { get; }
        double SNRFS { get; }
        double SNDRFS { get; }

        int[] h_position { get; }
        double[] h_dBc { get; }
        double h_dBc_2 { get; }
        double h_dBc_3 { get; }
        double otherspur_dBc { get; }

        double[] GetSinus(int n, double fs, double fin);
    }

    public interface ISigmaDeltaAdcParameters
    {
        bool IsSingleEnded { get; set; }

        double STD { get; }
        double MEAN { get; }
        /// <summary>
        /// The spur location comes back as an int and its level separately as a double.
        /// </summary>
        int SpurCoord { get; }
        double SpurVal { get; }
    }
}
