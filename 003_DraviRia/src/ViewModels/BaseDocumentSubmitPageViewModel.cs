/*
 * Binding model for a document upload form. It holds the description text, its remaining-character
 * label, the file extension label and two images, and each setter raises PropertyChanged.
 * TextDescription caps the input at 100 characters and keeps CharactersRemaining in step with it.
 * SubmitDoc checks the description before going further.
 */
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;
using WCCExtensions.Interfaces;
using Services;
using Factories;
using WCCMobileServiceAgent.Services;
using Interfaces;
using Config;

namespace DraviRia.ViewModels {
    public class BaseDocumentSubmitPageViewModel : INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Stays empty until TextDescription is first assigned.
        /// </summary>
        string _charactersRemaining = "";
        bool _extIsVisible = true;
        string _lblExt = BaseConfiguration.UploadDocumentsFileName;
        string _textdescription = "";
        /// <summary>
        /// Label and placeholder texts take the language index at construction; later language
        /// changes do not reach them unless their setters are called.
        /// </summary>
        string _LabelDescription = BaseConfiguration.LabelDescription[BaseConfiguration.LangNum];
        string _PlaceHolderText = BaseConfiguration.PlaceHolderText[BaseConfiguration.LangNum];
        ImageSource _uploadeimage = "";
        ImageSource _docicon = BaseConfiguration.DocIcon;
        public BaseDocumentSubmitPageViewModel(){
        }

        public string CharactersRemaining {
            get {return _charactersRemaining;}
            // Raises PropertyChanged on every assignment, even when the value is unchanged; the
            // other setters do the same.
            set {
                _charactersRemaining = value;
                this.PropertyChanged(this, new PropertyChangedEventArgs("CharactersRemaining"));
            }
        }
        public bool ExtIsVisible {
            get { return _extIsVisible; }
            set {
                _extIsVisible = value;
                PropertyChanged(this, new PropertyChangedEventArgs("ExtIsVisible"));
            }
        }
        public string LblExt {
            get { return _lblExt; }
            set {
                // The visibility flag is read at assignment time, so ExtIsVisible must be set
                // before LblExt; while it is false, any assigned value is stored as null.
                if (ExtIsVisible)
                    _lblExt = value;
                else
                    _lblExt = null;
                this.PropertyChanged(this, new PropertyChangedEventArgs("LblExt"));
            }
        }
        public string TextDescription {
            get {return _textdescription;}
            set {
                // Truncates to 100 characters and shows how many remain. For example, 120
                // characters keep the first 100 and show 0, 30 characters show 70, and null is
                // stored as an empty string and shows 100. The label is the localized text, a
                // colon, then the count.
                if (value != null) {
                    if (value.Length > 100) {
                        _textdescription = value.Substring(0, 100);
                        // Counted from the truncated value, so the count here is always 0.
                        CharactersRemaining = $"{BaseConfiguration.TextCharactersRemaining[BaseConfiguration.LangNum]} : {100 - _textdescription.Length}";
                        this.PropertyChanged(this, new PropertyChangedEventArgs("TextDescription"));
                        return;
                    }
                    else {
                        _textdescription = value;
                        CharactersRemaining = $"{BaseConfiguration.TextCharactersRemaining[BaseConfiguration.LangNum]} : {100 - value.Length}";

                    }
                }
                else {
                    _textdescription = "";
                    CharactersRemaining = $"{BaseConfiguration.TextCharactersRemaining[BaseConfiguration.LangNum]} : {100}";
                }
                this.PropertyChanged(this, new PropertyChangedEventArgs("TextDescription"));
            }
        }
        public string LabelDescription {
            get { return _LabelDescription; }
            set {
                _LabelDescription = value; this.PropertyChanged(this, new PropertyChangedEventArgs("LabelDescription"));
            }
        }
        public string PlaceHolderText {
            get { return _PlaceHolderText; }
            set {
                _PlaceHolderText = value; this.PropertyChanged(this, new PropertyChangedEventArgs("PlaceHolderText"));
            }
        }
        public ImageSource UploadImage {
            get { return _uploadeimage; }
            set {
                _uploadeimage = value; this.PropertyChanged(this, new PropertyChangedEventArgs("UploadImage"));
            }
        }
        public ImageSource DocIcon {
            get { return _docicon; }
            set {
                _docicon = value; this.PropertyChanged(this, new PropertyChangedEventArgs("DocIcon"));
            }
        }
        public ICommand SubmitDoc => new Command (
            () => {
                // A missing description, or one of two or fewer characters, gets a localized alert
                // and stops here.
                if (string.IsNullOrEmpty(TextDescription) || TextDescription.Length <= 2) {
                    Application.Current.MainPage.DisplayAlert ("", BaseConfiguration.TextPleaseenteradescriptionofthedocumentyouaresubmitting[BaseConfiguration.LangNum], BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
                    return;
                }
            }
        );
    }
}
