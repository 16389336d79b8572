/*
 * Holds one signal and one corrections object next to a generator and an analyzer, and keeps the
 * signal and corrections settings named in two lists as attributes of an XML file. New replaces
 * the signal and corrections but keeps both instruments and their addresses. Open parses the file
 * before calling New, so a file that fails to load leaves the current project untouched; the
 * settings are then copied in by reflection. Save needs a file name, which SaveAs or Open
 * supplies.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Agilent.SYVOTOR.NPR
{
    /// <summary>
    /// Joins the signal, the corrections and the two instruments, and keeps them in project files.
    /// </summary>
    public class TallalorNPRProject
    {
        #region Variables
        /// <summary>
        /// Each name must be a public property of TallalorNPRSignal spelled exactly so, because
        /// Write and Read look them up by reflection; a name with no matching property makes both
        /// fail.
        /// </summary>
        private static readonly string[] SignalSettings = { "ToneCount", "ToneSpacing", "PhaseDistribution", "PhaseSeed", "ARBSampleClock", "NotchWidth", "NotchCenter", "Frequency", "Amplitude", "FrequencyShift", "SignalPathGain", "WaveformName" };

        private static readonly string[] CorrectionsSettings = { "DesiredSuppression", "IterationLimit", "IgnoreCarrier" };

        private string fileName;
        #endregion

        #region Constructor
        public TallalorNPRProject()
        {
            this.SignalGenerator = new TallalorNPRSignalGenerator();
            // The analyzer gets the project so that its connection check can read whichever Signal
            // is current, including one replaced later by New or Open.
            this.SpectrumAnalyzer = new TallalorNPRSpectrumAnalyzer(this);
            this.New();
        }
        #endregion

        #region Properties
        public TallalorNPRSignal Signal { get; private set; }

        public TallalorNPRCorrections Corrections { get; private set; }

        public TallalorNPRSignalGenerator SignalGenerator { get; private set; }

        public TallalorNPRSpectrumAnalyzer SpectrumAnalyzer { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// A fresh signal and corrections with their defaults; the instruments stay.
        /// </summary>
        public void New()
        {
            this.Signal = new TallalorNPRSignal(this);
            this.Corrections = new TallalorNPRCorrections(this);
            this.fileName = null;
        }

        public void Open(string filename)
        {
            XElement root = XDocument.Load(filename).Root;
            // New runs after the load and before Read, so any setting that Read does not reach
            // keeps its default rather than the previous project's value.
            this.New();
            Read(root.Element("Signal"), this.Signal, SignalSettings);
            Read(root.Element("Corrections"), this.Corrections, CorrectionsSettings);
            this.fileName = filename;
        }

        public void Save()
        {
            if (this.fileName == null)
            {
                throw new InvalidOperationException("The project has no file yet: use SaveAs.");
            }
            new XDocument(new XElement("NPRProject",
                Write("Signal", this.Signal, SignalSettings),
                Write("Corrections", this.Corrections, CorrectionsSettings))).Save(this.fileName);
        }

        public void SaveAs(string filename)
        {
            // The name is kept before saving, so even if the save throws, later Save calls target
            // this file.
            this.fileName = filename;
            this.Save();
        }

        private static XElement Write(string name, object settings, string[] names)
        {
            // Values are written with the invariant culture, for example 100e3 as "100000", and
            // enums as their names, which is the form Read parses back.
            return new XElement(name, names.Select(setting => new XAttribute(setting,
                Convert.ToString(settings.GetType().GetProperty(setting).GetValue(settings), CultureInfo.InvariantCulture))));
        }

        private static void Read(XElement element, object settings, string[] names)
        {
            foreach (string setting in names)
            {
                PropertyInfo property = settings.GetType().GetProperty(setting);
                string value = (string)element.Attribute(setting);
                // An enum is parsed from its name; every other type goes through ChangeType with
                // the same invariant culture Write used. A missing attribute gives a null value
                // here, and the read throws.
                property.SetValue(settings, property.PropertyType.IsEnum
                    ? Enum.Parse(property.PropertyType, value)
                    : Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
            }
        }
        #endregion
    }
}
