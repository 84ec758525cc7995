/*
 * Shows a modal message box built in code. Each static Show variant creates a Message, sets the
 * caption and text, picks a button set, makes the dialog its own DataContext and blocks in
 * ShowDialog, then turns the stored Result into a bool or bool?. FillButtons puts the buttons for
 * the chosen MessageButtonTypes into the left and right areas. The click handlers use the same
 * type to record which MessageButton was pressed, then close the dialog by setting DialogResult.
 * The exit handler records Escape, which the converters read as false or null. ShowAsync queues
 * the same dialog on the dispatcher and does not report its result.
 */
using System;
using System.Windows;
using System.Windows.Input;
using RALVOTRO.ControlLibraryGreen;
using System.Windows.Controls;
using System.Windows.Media;

namespace SPO.UI
{
    public partial class Message : Window
    {
        #region Обертки

        /// <summary>
        /// Plain notice with one OK button and the default caption. It returns true only when OK
        /// was pressed, and false for Escape or any other outcome.
        /// </summary>
        public static bool Show(string text)
        {
            Message dialog = new Message();
            dialog.Caption = "Сообщение";
            dialog.Text = text;
            dialog.Owner = Application.Current.MainWindow;
            dialog.MessageButtonType = MessageButtonTypes.OK;
            FillButtons(dialog);
            dialog.Background = new SolidColorBrush(SystemColors.WindowColor);
            dialog.DataContext = dialog;
            dialog.ShowDialog();
            return dialog.ConvertToTrueFalse();
        }

        /// <summary>
        /// Two caller-named buttons with the None button type, so FillButtons is skipped and the
        /// buttons are built here. The true button sits in the right area but is wired to
        /// btnLeft_Click, which gives LeftNoneType and true. The false button sits in the left area
        /// and is wired to btnRight_Click, which gives RightNoneType and false.
        /// </summary>
        public static bool Show(string text, string caption, string falseBtnName, string trueBtnName)
        {
            Message dialog = new Message();
            dialog.Caption = caption;
            dialog.Text = text;
            dialog.Owner = Application.Current.MainWindow;

            ButtonSimple okBtn = new ButtonSimple();
            okBtn.Content = trueBtnName;
            okBtn.Click += dialog.btnLeft_Click;
            dialog.gRightPlace.Children.Add(okBtn);

            ButtonSimple closeBtn = new ButtonSimple();
            closeBtn.Content = falseBtnName;
            closeBtn.Click += dialog.btnRight_Click;
            dialog.gLeftPlace.Children.Add(closeBtn);

            // The handlers read this type at click time, during ShowDialog, so None must be set
            // before the dialog is shown.
            dialog.MessageButtonType = MessageButtonTypes.None;
            dialog.Background = new SolidColorBrush(SystemColors.WindowColor);
            // Caption and Text raise no change notification, so they are set before the dialog
            // becomes its own DataContext and is shown. Any binding to them reads the values set
            // here.
            dialog.DataContext = dialog;
            dialog.ShowDialog();
            return dialog.ConvertToTrueFalse();
        }

        /// <summary>
        /// General variant in which the caller picks the button set; ConvertToTrueFalse decides
        /// which press counts as true.
        /// </summary>
        public static bool Show(string text, string caption,
                          MessageButtonTypes buttonType)
        {
            Message dialog = new Message();
            dialog.Caption = caption;
            dialog.Text = text;
            dialog.Owner = Application.Current.MainWindow;
            dialog.MessageButtonType = buttonType;
            FillButtons(dialog);
            dialog.Background = new SolidColorBrush(SystemColors.WindowColor);
            dialog.DataContext = dialog;
            dialog.ShowDialog();
            return dialog.ConvertToTrueFalse();
        }

        /// <summary>
        /// Same as the button-type Show, but it keeps three outcomes. The positive button gives
        /// true, the negative one gives false, and closing through the exit handler gives null. For
        /// example, YesNo with No pressed returns false, and the same dialog closed with the exit
        /// handler returns null.
        /// </summary>
        public static bool? ShowNullable(string text, string caption,
                          MessageButtonTypes buttonType)
        {
            Message dialog = new Message();
            dialog.Caption = caption;
            dialog.Text = text;
            dialog.Owner = Application.Current.MainWindow;
            dialog.MessageButtonType = buttonType;
            FillButtons(dialog);
            dialog.Background = new SolidColorBrush(SystemColors.WindowColor);
            dialog.DataContext = dialog;
            dialog.ShowDialog();
            return dialog.ConvertToTrueFalseNull();
        }

        /// <summary>
        /// Same as the one-argument Show, but with a caption supplied by the caller.
        /// </summary>
        public static bool Show(string text, string caption)
        {
            Message dialog = new Message();
            dialog.Caption = caption;
            dialog.Text = text;
            dialog.Owner = Application.Current.MainWindow;
            dialog.MessageButtonType = MessageButtonTypes.OK;
            FillButtons(dialog);
            dialog.Background = new SolidColorBrush(SystemColors.WindowColor);
            dialog.DataContext = dialog;
            dialog.ShowDialog();
            return dialog.ConvertToTrueFalse();
        }

        /// <summary>
        /// Fire-and-forget notice. The dialog is built and shown inside an action queued on the
        /// application dispatcher, so the call returns at once and the window is created on the
        /// dispatcher's thread. The user's answer is not reported back.
        /// </summary>
        public static void ShowAsync(string text, string caption)
        {
            Action openWindowAction = () =>
            {
                Message dialog = new Message();
                dialog.Caption = caption;
                dialog.Text = text;
                dialog.Owner = Application.Current.MainWindow;
                dialog.MessageButtonType = MessageButtonTypes.OK;
                FillButtons(dialog);
                dialog.Background = new SolidColorBrush(SystemColors.WindowColor);
                dialog.DataContext = dialog;
                dialog.ShowDialog();
            };

            Application.Current.Dispatcher.BeginInvoke(openWindowAction);
        }

        /// <summary>
        /// Returns true only for the positive button of the current type (OK, Yes, Continue, Save
        /// or LeftNoneType). The negative button, Escape, and any Result that does not belong to
        /// the type all end at false.
        /// </summary>
        private bool ConvertToTrueFalse()
        {
            switch (MessageButtonType)
            {
                case MessageButtonTypes.OK:
                    if (Result == MessageButton.OK)
                        return true;
                    else if (Result == MessageButton.Escape)
                        return false;
                    break;
                case MessageButtonTypes.OkCancel:
                    if (Result == MessageButton.OK)
                        return true;
                    else if (Result == MessageButton.Cancel)
                        return false;
                    else if (Result == MessageButton.Escape)
                        return false;
                    break;
                case MessageButtonTypes.YesNo:
                    if (Result == MessageButton.Yes)
                        return true;
                    else if (Result == MessageButton.No)
                        return false;
                    else if (Result == MessageButton.Escape)
                        return false;
                    break;
                case MessageButtonTypes.CancelContinue:
                    if (Result == MessageButton.Continue)
                        return true;
                    else if (Result == MessageButton.Cancel)
                        return false;
                    else if (Result == MessageButton.Escape)
                        return false;
                    break;
                case MessageButtonTypes.SaveClose:
                    if (Result == MessageButton.Save)
                        return true;
                    else if (Result == MessageButton.CloseWithNoSave)
                        return false;
                    else if (Result == MessageButton.Escape)
                        return false;
                    break;
                case MessageButtonTypes.None:
                    if (Result == MessageButton.LeftNoneType)
                        return true;
                    else if (Result == MessageButton.RightNoneType)
                        return false;
                    else if (Result == MessageButton.Escape)
                        return false;
                    break;
            }
            return false;
        }

        /// <summary>
        /// Works like ConvertToTrueFalse, but Escape and any Result that does not match the button
        /// type return null, so only an explicit negative button yields false. The OK type has no
        /// negative button, so it can only give true or null.
        /// </summary>
        private bool? ConvertToTrueFalseNull()
        {
            switch (MessageButtonType)
            {
                case MessageButtonTypes.OK:
                    if (Result == MessageButton.OK)
                        return true;
                    else if (Result == MessageButton.Escape)
                        return null;
                    break;
                case MessageButtonTypes.OkCancel:
                    if (Result == MessageButton.OK)
                        return true;
                    else if (Result == MessageButton.Cancel)
                        return false;
                    else if (Result == MessageButton.Escape)
                        return null;
                    break;
                case MessageButtonTypes.YesNo:
                    if (Result == MessageButton.Yes)
                        return true;
                    else if (Result == MessageButton.No)
                        return false;
                    else if (Result == MessageButton.Escape)
                        return null;
                    break;
                case MessageButtonTypes.CancelContinue:
                    if (Result == MessageButton.Continue)
                        return true;
                    else if (Result == MessageButton.Cancel)
                        return false;
                    else if (Result == MessageButton.Escape)
                        return null;
                    break;
                case MessageButtonTypes.SaveClose:
                    if (Result == MessageButton.Save)
                        return true;
                    else if (Result == MessageButton.CloseWithNoSave)
                        return false;
                    else if (Result == MessageButton.Escape)
                        return null;
                    break;
                case MessageButtonTypes.None:
                    if (Result == MessageButton.LeftNoneType)
                        return true;
                    else if (Result == MessageButton.RightNoneType)
                        return false;
                    else if (Result == MessageButton.Escape)
                        return null;
                    break;
            }
            return null;
        }

        #endregion

        public Message()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by the click handlers from MessageButtonType at the moment of the click; the
        /// converters read it after ShowDialog returns.
        /// </summary>
        public MessageButton Result { get; set; }

        public string Caption { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Must be set before FillButtons and before the dialog is shown, because both the button
        /// layout and the handlers' mapping depend on it.
        /// </summary>
        public MessageButtonTypes MessageButtonType { get; set; }

        /// <summary>
        /// True when at least one button was placed in the left area. That holds for OkCancel,
        /// YesNo, CancelContinue, SaveClose and the caller-named two-button Show. It is false for
        /// OK, and for None when no buttons were added.
        /// </summary>
        public bool IsLeftButtonEnabled { get { return gLeftPlace.Children.Count > 0; } }

        /// <summary>
        /// Adds the buttons for the dialog's type. The right-area button always goes to
        /// btnRight_Click and the left-area one to btnLeft_Click, so the recorded result follows
        /// the area, not the label. For None nothing is added, and the caller supplies the buttons.
        /// </summary>
        private static void FillButtons(Message dlg)
        {
            switch (dlg.MessageButtonType)
            {
                case MessageButtonTypes.OK:
                    // OK has a single button, in the right area, so btnRight_Click is the handler
                    // that records OK.
                    ButtonSimple okBtn = new ButtonSimple(); okBtn.Content = "OK"; okBtn.Click += dlg.btnRight_Click; dlg.gRightPlace.Children.Add(okBtn);
                    break;
                case MessageButtonTypes.OkCancel:
                    ButtonSimple closeBtn = new ButtonSimple(); closeBtn.Content = "Отмена"; closeBtn.Click += dlg.btnRight_Click; dlg.gRightPlace.Children.Add(closeBtn);
                    ButtonSimple okBtnOkCancelType = new ButtonSimple(); okBtnOkCancelType.Content = "OK"; okBtnOkCancelType.Click += dlg.btnLeft_Click; dlg.gLeftPlace.Children.Add(okBtnOkCancelType);
                    break;
                case MessageButtonTypes.YesNo:
                    ButtonSimple noBtn = new ButtonSimple(); noBtn.Content = "Нет"; noBtn.Click += dlg.btnRight_Click; dlg.gRightPlace.Children.Add(noBtn);
                    ButtonSimple yesBtn = new ButtonSimple(); yesBtn.Content = "Да"; yesBtn.Click += dlg.btnLeft_Click; dlg.gLeftPlace.Children.Add(yesBtn);
                    break;
                case MessageButtonTypes.CancelContinue:
                    // Here the right-area button is the continue button, so btnRight_Click maps it
                    // to Continue, and the left-area cancel button maps to Cancel.
                    ButtonRedCancel okBtnCancelContinue = new ButtonRedCancel(); okBtnCancelContinue.Content = "Продолжить"; okBtnCancelContinue.Click += dlg.btnRight_Click; dlg.gRightPlace.Children.Add(okBtnCancelContinue);
                    ButtonSimple canceBtnCancelContinuel = new ButtonSimple(); canceBtnCancelContinuel.Content = "Отмена"; canceBtnCancelContinuel.Click += dlg.btnLeft_Click; dlg.gLeftPlace.Children.Add(canceBtnCancelContinuel);
                    break;
                case MessageButtonTypes.SaveClose:
                    ButtonRedCancel closeWithNoSave = new ButtonRedCancel(); closeWithNoSave.Content = "Закрыть без сохранения"; dlg.gRightPlace.Children.Add(closeWithNoSave); closeWithNoSave.Click += dlg.btnRight_Click;
                    ButtonSave saveBtn = new ButtonSave(); saveBtn.Content = "Сохранить"; saveBtn.Click += dlg.btnLeft_Click; dlg.gLeftPlace.Children.Add(saveBtn);
                    break;
            }
        }

        #region Events
        /// <summary>
        /// Records the left-area choice for the current type. OK places no left button, so it has
        /// no case here. Setting DialogResult ends ShowDialog and closes the window.
        /// </summary>
        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            switch (MessageButtonType)
            {
                case MessageButtonTypes.OkCancel:    // OkCancel			
                    Result = MessageButton.OK;
                    break;
                case MessageButtonTypes.YesNo://YesNo
                    Result = MessageButton.Yes;
                    break;
                case MessageButtonTypes.CancelContinue://CancelContinue
                    Result = MessageButton.Cancel;
                    break;
                case MessageButtonTypes.SaveClose://SaveClose
                    Result = MessageButton.Save;
                    break;
                case MessageButtonTypes.None:
                    Result = MessageButton.LeftNoneType;
                    break;
            }
            this.DialogResult = true;
        }

        /// <summary>
        /// Records the right-area choice, including OK for the single-button type, then closes
        /// through DialogResult. Both handlers set true, so only Result tells which button was
        /// pressed.
        /// </summary>
        private void btnRight_Click(object sender, RoutedEventArgs e)
        {
            switch (MessageButtonType)
            {
                case MessageButtonTypes.OK:  //OK
                    Result = MessageButton.OK;
                    break;
                case MessageButtonTypes.OkCancel:  //OkCancel
                    Result = MessageButton.Cancel;
                    break;
                case MessageButtonTypes.YesNo://YesNo
                    Result = MessageButton.No;
                    break;
                case MessageButtonTypes.CancelContinue://CancelContinue
                    Result = MessageButton.Continue;
                    break;
                case MessageButtonTypes.SaveClose:  //SaveClose		
                    Result = MessageButton.CloseWithNoSave;
                    break;
                case MessageButtonTypes.None:
                    Result = MessageButton.RightNoneType;
                    break;
            }

            this.DialogResult = true;
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            // Escape marks a dismissal without choosing a button, which the converters read as
            // false or null. DialogResult false ends ShowDialog.
            this.Result = MessageButton.Escape;
            this.DialogResult = false;
            this.Close();
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, hence the check.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
        #endregion
    }

}
