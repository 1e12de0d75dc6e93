/*
 * Pairs a display label with a fixed numeric setting: ToString returns only the label, while the
 * number is read from a property whose private setter leaves it unchanged after construction.
 */
using System.Windows.Forms;

namespace DigiRite
{
    internal class LinesPerSecItem
    {
        public uint SamplesPerFft { get; private set; }

        private int label;

        public LinesPerSecItem(int label, uint samplesPerFft)
        {
            this.label = label;
            this.SamplesPerFft = samplesPerFft;
        }

        /// <summary>
        /// The integer label is formatted with the current culture.
        /// </summary>
        public override string ToString()
        {
            return label.ToString();
        }
    }


    internal class HzItem
    {
        /// <summary>
        /// Holds the value as given, with no range or power-of-two check.
        /// </summary>
        public uint PowerOf2 { get; private set; }

        private string label;

        public HzItem(string label, uint powerOf2)
        {
            this.label = label;
            this.PowerOf2 = powerOf2;
        }

        public override string ToString()
        {
            return this.label;
        }
    }
}
