/*
 * Holds one benefit period and the values that style its chip. The period fields are plain
 * auto-properties and raise no change notice. The formatted date, colours, border width and font
 * size go through Set, so a bound chip restyles as soon as one of them is assigned.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Core
{
    /// <summary>
    /// A benefit period (issue month) of the household, shown as a chip the user can choose.
    /// </summary>
    public class MobileBenefitList : INotifyPropertyChanged
    {
        string _futureDateFormatted;
        Color _backgroundColorFrame, _borderColorFrame, _gridBackground;
        double _borderWidthBene;
        int _appointmentFontSize;

        public string IssueYear { get; set; }
        public string IssueMonth { get; set; }
        public string BenefitStartDate { get; set; }
        public string BenefitEndDate { get; set; }

        /// <summary>
        /// Built fresh on every read from the two strings, always on day 1. Both strings must parse
        /// as integers that form a valid year and a month from 1 to 12, otherwise int.Parse or the
        /// DateTime constructor throws.
        /// </summary>
        public DateTime FutureDate => new DateTime(int.Parse(IssueYear), int.Parse(IssueMonth), 1);

        public string FutureDateFormatted { get => _futureDateFormatted; set => Set(ref _futureDateFormatted, value); }
        public Color BackgroundColorFrame { get => _backgroundColorFrame; set => Set(ref _backgroundColorFrame, value); }
        public Color BorderColorFrame { get => _borderColorFrame; set => Set(ref _borderColorFrame, value); }
        public Color GridBackground { get => _gridBackground; set => Set(ref _gridBackground, value); }
        public double BorderWidthBene { get => _borderWidthBene; set => Set(ref _borderWidthBene, value); }
        public int AppointmentFontSize { get => _appointmentFontSize; set => Set(ref _appointmentFontSize, value); }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name. The event is raised on every
        /// assignment, even when the new value equals the old one.
        /// </summary>
        void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
