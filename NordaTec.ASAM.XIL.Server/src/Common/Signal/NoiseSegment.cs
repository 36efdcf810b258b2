/*
 * Produces normally distributed random values from mean, standard deviation and seed symbols. Each
 * GetValueAt call parses mean and sigma with the signal parameters, draws two uniform numbers from
 * a Random instance kept between calls and turns them into one Gaussian sample. That instance is
 * created by InitRandomGenerator on first use and again whenever time zero is requested, so the
 * values depend on the seed and on how many calls happened since the last restart.
 */
using System;
using ASAM.XIL.Interfaces.Testbench.Common;
using ASAM.XIL.Interfaces.Testbench.Common.Signal;
using ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Symbol;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;
using System.Collections.Generic;
using System.Xml.Serialization;
using NordaTec.ASAM.XIL.Server.Common.Symbol;
using ASAM.XIL.Implementation.Testbench.Common.Error;

namespace NordaTec.ASAM.XIL.Server.Common.Signal
{
    public class NoiseSegment : SignalSegment, INoiseSegment
    {

        /// <summary>
        /// Kept between calls so that consecutive samples continue one pseudo-random sequence. It
        /// is null until the first evaluation.
        /// </summary>
        private Random Random;

        public NoiseSegment() : base()
        {
        }

        public NoiseSegment(IConstSymbol duration, ISymbol mean, ISymbol sigma, IConstSymbol seed, IWatcher stopTrigger)
        {
            Duration = duration;
            Mean = mean;
            Sigma = sigma;
            Seed = seed;
            StopTrigger = stopTrigger;
        }

        public ISymbol Mean { get; set; }

        public IConstSymbol Seed { get; set; }

        public ISymbol Sigma { get; set; }

        public IWatcher StopTrigger { get; set; }

        public override IConstSymbol Duration { get; set; }

        public override SegmentTypes Type => SegmentTypes.STT_NOISE;

        public override double GetValueAt(double timestamp, IList<ISignalDescriptionParameter> parameters)
        {
            if (timestamp < 0d)
            {
                return double.NaN;
            }

            // Reseeding at exactly time 0 makes a run that starts at zero repeat the same values
            // for the same seed. Each later call consumes two draws.
            if (Random == null || timestamp == 0)
            {
                InitRandomGenerator();
            }

            if (Mean is ConstSymbol meanConstSymbol && Sigma is ConstSymbol sigmaConstSymbol)
            {
                var mean = ConstSymbolExpressionParser.Parse(meanConstSymbol.Expression, parameters);
                var sigma = ConstSymbolExpressionParser.Parse(sigmaConstSymbol.Expression, parameters);
                double rand1 = Random.NextDouble();
                double rand2 = Random.NextDouble();

                return gaussian(rand1, rand2) * sigma + mean;
            }

            throw new NotImplementedException();
        }

        public void InitRandomGenerator()
        {
            // The seed is parsed without signal parameters, so a parameter name or unparsable text
            // gives NaN and falls back to seed 0. The int cast truncates a fractional seed, so
            // 42.9 becomes 42.
            var seed = ConstSymbolExpressionParser.Parse(Seed.Expression);
            if (double.IsNaN(seed))
            {
                seed = 0;
            }

            Random = new Random((int)seed);
        }

        private double gaussian(double z1, double z2)
        {
            // Box–Muller transform: two independent uniform draws give one standard normal sample,
            // which the caller scales by sigma and shifts by mean.
            return (Math.Sqrt(-2.0 * Math.Log(z1)) * Math.Cos(2.0 * Math.PI * z2));
        }
    }
}
