/*
 * Backs a single-choice survey popup. Each answer option becomes a CheckBoxModel row in
 * ItemSource. Taps arrive through SelectedCommand and pass to CheckorUncheck, which keeps at most
 * one row checked and remembers the last row tapped. DoneCommand submits that row's option id for
 * the question, marks the question answered and closes the popup.
 */
using System;
using System.Collections.Generic;
using MibeBex.Models;
using System.Windows.Input;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using System.Collections.ObjectModel;
using MibeBex.Helpers;

namespace MibeBex.ViewModels.EventMoment.DetailPages
{
    public class SurveyPopupPageViewModel : BaseViewModel
    {
        private SurveyQModel SurveyDetail { get; set; }
        /// <summary>
        /// Read only once, to build ItemSource in the constructor.
        /// </summary>
        private List<SurveyAModel> AnswerList;
        private CheckBoxModel oldSelectedOption;
        private string _question;
        /// <summary>
        /// Holds one row per answer, in answer-list order, and every row starts unchecked.
        /// </summary>
        public ObservableCollection<CheckBoxModel> ItemSource { get; }
        private CheckBoxModel _selectedItem;
        
        public ICommand SelectedCommand { get; private set; }
        public ICommand DoneCommand { get; private set; }

        public SurveyPopupPageViewModel(SurveyQModel SurveyDetail, List<SurveyAModel> answerList)
        {
            Question = SurveyDetail.QuestionText;
            AnswerList = answerList;
            this.SurveyDetail = SurveyDetail;
            ItemSource = new ObservableCollection<CheckBoxModel>();
            SelectedCommand = new Command<CheckBoxModel>(Selected);
            DoneCommand = new Command(Done);
            // Must run after ItemSource is created, because it adds to that collection.
            InitAnswerList();
        }

        private void InitAnswerList()
        {
            foreach(var x in AnswerList)
            {
                this.ItemSource.Add(new CheckBoxModel
                {
                    CheckBoxId = x.OptionId,
                    TextField = x.OptionText,
                    IsCheckBoxEnable = false
                });
            }
        }

        private void Selected(CheckBoxModel checkbox)
        {
            // The guard checks SelectedItem rather than the argument, so a call does nothing
            // unless a selection is set. The selection is cleared after each tap that is handled.
            if (SelectedItem == null)
            {
                return;
            }
            CheckorUncheck(checkbox);
            SelectedItem = null;
        }

        /// <summary>
        /// Tapping the current row toggles it. Tapping another row unchecks the previous one and
        /// checks the new one. oldSelectedOption keeps the last tapped row even after it is toggled
        /// off.
        /// </summary>
        public void CheckorUncheck(CheckBoxModel selected)
        {
            if (oldSelectedOption == selected)
            {
                selected.IsCheckBoxEnable = !(selected.IsCheckBoxEnable);
                // Change notifications are raised on the row model itself so that row's binding
                // updates.
                selected.OnPropertyChanged(nameof(CheckBoxModel.IsCheckBoxEnable));
            }
            else
            {
                if (oldSelectedOption != null)
                {
                    oldSelectedOption.IsCheckBoxEnable = false;
                    oldSelectedOption.OnPropertyChanged(nameof(CheckBoxModel.IsCheckBoxEnable));
                }
                selected.IsCheckBoxEnable = true;
                selected.OnPropertyChanged(nameof(CheckBoxModel.IsCheckBoxEnable));
            }
            oldSelectedOption = selected;


        }

        /// <summary>
        /// Nothing happens until an option is checked. Then the checked option is submitted.
        /// </summary>
        private async void Done()
        {
            if (oldSelectedOption == null || !oldSelectedOption.IsCheckBoxEnable)
            {
                return;
            }
            // Sends the question id together with the checked option's id; the popup stays open
            // while this is awaited.
            await DTOtoDataModelConverter.SubmitAnswer(SurveyDetail.QuestionId, oldSelectedOption.CheckBoxId);
            SurveyDetail.IsAnswered = true;
            // Notifies through the shared SurveyQModel, so anything bound to the same question
            // sees it as answered.
            SurveyDetail.OnPropertyChanged(nameof(SurveyQModel.IsAnswered));
            await PopupNavigation.Instance.PopAsync(true);
        }
        public string Question
        {
            get { return _question; }
            set
            {
                _question = value;
                OnPropertyChanged(nameof(Question));
            }
        }

        public CheckBoxModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }
    }
}
