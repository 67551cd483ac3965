using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using SelveDor.Properties;

namespace SelveDor
{
    public partial class MainForm : Form
    {
        #region Configuration Menu Events and Methods

        /// <summary>
        /// Checks whether or not the configuration text box currently being edited to be valid and checks to see 
        /// if the user is creating a new config or renaming a config.
        /// </summary>
        /// <param name="configTextBox">Configuration text box being edited</param>
        /// <param name="keepItem">Boolean value that says whether we're creating a new config or renaming a config</param>
        private void CheckNewConfig(ToolStripTextBox configTextBox, bool keepItem)
        {
            // Names compared against configs are stored wrapped in '<' and '>', so everything
            // below compares the bare text with brackets added rather than the stored form.
            var renameOrNewString = configTextBox.Text.Trim(); // Removes white spaces in front and in back of the text
            if (String.IsNullOrEmpty(renameOrNewString))
            {
                // If the configure name is null or empty (white space) then the name should remain unchanged
                renameOrNewString = origName;
            }
            // newOrRename is three-state: true while a new config is being named, false while an
            // existing one is being renamed, and null when no edit is in progress. A null value
            // makes this call do nothing, which stops the Leave and LostFocus handlers from both
            // committing the same edit.
            if (newOrRename != null)
            {
                // Flag that indicates whether or not we are trying to rename the current config that's been made active
                bool isCurrentConfig = false;
                // Stores the tool tip text that will display the TX devices and RX devices names/channels
                string toolTipString = String.Empty;
                // The cast is safe only because the enclosing check has already ruled out null.
                if ((bool)newOrRename)
                {
                    // keepItem is false only when the drop-down is closing for a reason other than
                    // a click, so for a new config it means discard the text box and do not add
                    // anything.
                    if (keepItem)
                    {
                        // Stores the original name as a persistent new config name that will be pushed out to the configs
                        // list for option file writing/saving. Name is enclosed in '< >' to indicate that it is a config 
                        // name instead of a device name.
                        renameOrNewString = "<" + GetNextAvailableName(renameOrNewString) + ">";
                        // Original config will be set to current config due to us creating a copy of the current config
                        isCurrentConfig = true;
                        // Create the new config and add it to the config list
                        configs.Add(currentConfig.Copy(renameOrNewString));
                        // Gets the tool tip text from the current config which gets copied to the new config
                        toolTipString = currentConfig.GetToolTipText();
                        // Some actions that cause a change to the current config in the config/device menu will be
                        // suppressed.
                        configDirtyWarningBox = true;
                    }
                    else
                    {
                        // Removes the previous text box and puts back the 'Save As New Config' item in the last line
                        STATUSBAR_ConfigTxRx.DropDownItems.Remove(configTextBox);
                        // This assumes the last drop-down item is always the 'Save As New Config'
                        // / 'Cancel Saving' toggle; adding items after it would relabel the wrong
                        // entry.
                        STATUSBAR_ConfigTxRx.DropDownItems[STATUSBAR_ConfigTxRx.DropDownItems.Count - 1].Text =
                                "Save As New Config";
                        // Both flags are cleared before returning so a later Leave or LostFocus on
                        // the removed text box finds no edit in progress.
                        keepDropDownOpen = false;
                        newOrRename = null;
                        return;
                    }
                }
                else
                {
                    // On rename, keepItem false restores the original name, so the loop below
                    // rewrites the config's name with the value it already has.
                    if (keepItem)
                    {
                        // Adds a '< >' enclosure to the new persistent name
                        renameOrNewString = "<" + renameOrNewString + ">";
                    }
                    else
                    {
                        // Returns the enclosed '< >' characters to the renameString, keeping the original name
                        renameOrNewString = "<" + origName + ">";
                    }


                    // Renaming the current config that's been made active
                    if ("<" + origName + ">" == currentConfig.Name)
                    {
                        // The active config keeps its own Name, so renaming it is followed by
                        // PerformClick on the new menu item, which copies the renamed entry back
                        // into currentConfig.
                        isCurrentConfig = true;
                    }

                    // Loop through all the configs until we find the one that was renamed and then store a copy of
                    // the tool tip string to be used to update tool tips
                    foreach(Config item in configs)
                    {
                        // Only the first match is renamed. Names are kept unique by
                        // GetNextAvailableName and by the case-insensitive check in the Leave
                        // handlers.
                        if (item.Name == "<" + origName + ">")
                        {
                            // Update the name for the specified config in the config list
                            item.Name = renameOrNewString;
                            // Gets the tool tip string for display of current TX/RX ports
                            toolTipString = item.GetToolTipText();
                            // If no config matches, toolTipString stays empty and the new menu
                            // item gets no tool tip.
                            break;
                        }
                    }
                }
                // Remove flags
                newOrRename = null;
                // Clearing these flags before inserting and clicking the new item matters:
                // PerformClick goes through DropDownItemClicked, which only switches configs when
                // keepDropDownOpen is false.
                keepDropDownOpen = false;
                // Gets the index of the config text box to insert the copy of itself as an exact tool strip menu item
                // with the same text, min rx/tx port tool tip, and mouse up event as the regular config tool strip
                // menu buttons
                var configIndex = STATUSBAR_ConfigTxRx.DropDownItems.IndexOf(configTextBox);
                // The new item must look like the other config items: bracketed text, a tool tip
                // of the TX/RX devices, and the same MouseUp handler used for the config context
                // menu.
                var configMenu = new ToolStripMenuItem(renameOrNewString);
                configMenu.ToolTipText = toolTipString;
                configMenu.MouseUp += new MouseEventHandler(configMenuItem_MouseUp);

                // Removes the old config text box based off with the index received earlier and add it after the 
                // last config tool strip menu button
                STATUSBAR_ConfigTxRx.DropDownItems.Remove(configTextBox);
                // The index is taken before the text box is removed, so the menu item lands in the
                // same slot the text box had.
                STATUSBAR_ConfigTxRx.DropDownItems.Insert(configIndex, configMenu);
                // Put back the 'Save As New Config' item in the last line
                STATUSBAR_ConfigTxRx.DropDownItems[STATUSBAR_ConfigTxRx.DropDownItems.Count - 1].Text 
                        = "Save As New Config";

                // Changes the current config to the new config
                if (isCurrentConfig)
                {
                    // This raises DropDownItemClicked, which checks the item, copies the config
                    // into currentConfig, and reconnects RX devices. For a new config,
                    // configDirtyWarningBox was set earlier so no save prompt appears.
                    configMenu.PerformClick();
                }
                // This keeps the drop down menu open and focused after renaming/copying the current config
                STATUSBAR_ConfigTxRx.DropDown.Show();
                // Showing the drop-down again cancels any close that the click or the focus change
                // started.
                STATUSBAR_ConfigTxRx.DropDown.Focus();
            }
        }

        /// <summary>
        /// Looks at all available unique config names and finds a name that is unconflicting with other configs
        /// </summary>
        /// <param name="name">Original name</param>
        /// <returns>Unique config name</returns>
        private string GetNextAvailableName(string name)
        {
            // Returns the bare name without brackets. Example: if "<New Config>" and "<New Config
            // (2)>" exist, this returns "New Config (3)".
            bool uniqueName = false;
            // Copies are numbered from 2, so the first copy of "X" is "X (2)".
            int numCopy = 2;
            string newName = name;
            // Each collision restarts the scan from the first config, because the new candidate
            // could match an entry that was already passed.
            while (!uniqueName)
            {
                // An empty configs list would never reach the line that sets uniqueName, so this
                // loop relies on configs having at least one entry.
                foreach (Config item in configs)
                {
                    if (item.Name == "<" + newName + ">")
                    {
                        // The suffix is always added to the original name, never to the last
                        // candidate, so the result is "X (3)" and not "X (2) (3)".
                        newName = name + " (" + numCopy++ + ")";
                        uniqueName = false;
                        break;
                    }
                    // Set after each non-matching item; it only stays true if the whole list is
                    // scanned without a match.
                    uniqueName = true;
                }
            }
            return newName;
        }

        /// <summary>
        /// Catches key events when typing into a configuration name text box
        /// </summary>
        /// <param name="sender">Configuration text box being edited (ToolStripTextBox)</param>
        /// <param name="e">Key events pressed by the user</param>
        private void configTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The sender is only ever a ToolStripTextBox, because this handler is attached to the
            // text boxes created in SaveAsNewConfig.
            ToolStripTextBox configText = sender as ToolStripTextBox;
            // If the user presses the Enter key, then the Leave event will be invoked
            if (e.KeyData == Keys.Enter)
            {
                // Enter commits through the same path as leaving the box, including the
                // duplicate-name check.
                configTextBox_Leave(sender, e);
            }
            else if (e.KeyData == Keys.OemSemicolon ||
                    (e.KeyData.ToString().Contains(Keys.Shift.ToString()) && 
                    e.KeyData.ToString().Contains(Keys.OemPipe.ToString())))
            {
                // Notify user of a invalid character being typed in by showing the invalid character popup box
                tipInvalidCharacters.Show("A config name cannot contain any of the following characters:" +
                        Environment.NewLine + "\t ; |", configText.Control, 10000);
                // ';' and '|' are blocked as they are typed; pasted text is not checked here.
                // Matching on the KeyData string means Shift plus the pipe key is caught whatever
                // other modifiers are held.
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Catches a leave event from a configuration name tool strip text box 
        /// </summary>
        /// <param name="sender">Configuration text box being edited</param>
        /// <param name="e">Events involved in exiting the configuration text box being edited</param>
        private void configTextBox_Leave(object sender, EventArgs e)
        {
            // Checks that we're actually trying to change a name or make a new config and that we're not just 
            // clicking away
            if (keepDropDownOpen && newOrRename != null)
            {
                // The comparison below ignores case, so "abc" conflicts with an existing "<ABC>".
                // It also runs against every drop-down item, including fixed entries such as "Save
                // As New Config".
                ToolStripTextBox configText = sender as ToolStripTextBox;
                // Searches the menu tool strip items for also being spelt the same as our candidate rename/copy 
                // name ignoring case sensitive names
                foreach(ToolStripItem item in STATUSBAR_ConfigTxRx.DropDownItems)
                {
                    // When the text equals origName, this also matches the config being renamed,
                    // so leaving an unchanged name shows the conflict box.
                    if (item.Text.ToLower() == "<" + configText.Text.ToLower() + ">")
                    {
                        // Flag used to make sure that we don't show the normal error box again in the LostFocus event of the
                        // configuration text box.
                        renamingErrorBox = true;
                        // Stops drop down tool strip menu from blocking the conflicting config name error box
                        STATUSBAR_ConfigTxRx.DropDown.SendToBack();
                        // SendToBack is called twice; both calls come before the message box so
                        // that the drop-down does not cover it.
                        STATUSBAR_ConfigTxRx.DropDown.SendToBack();
                        // Let the user know that they are conflicting with a name that's already taken or is a reserved name
                        MessageBox.Show(this, "Cannot rename config: A config with the name you specified already " +
                                "exists. Specify a different config name.", Resources.ErrorBoxTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Keeps the rename text and disables the menu tool strip from closing as it's normally done
                        // when clicking away from the tool strip menu
                        configText.Text = origName;
                        // Returning focus to the text box keeps the edit open so the user can type
                        // a different name.
                        configText.Focus();
                        // renamingErrorBox is true only while the message box is open. Showing the
                        // box takes focus away from the text box, and the flag stops LostFocus
                        // from reporting the same conflict a second time.
                        renamingErrorBox = false;
                        // Returning without calling CheckNewConfig leaves newOrRename and
                        // keepDropDownOpen set, so the edit stays in progress.
                        return;
                    }
                }
                // After making sure that we are not conflicting with a name that is already in use or reserved,
                // call the CheckNewConfig method to make sure that the user is not trying to built a config with
                // the same reserved name or an illegal config name
                CheckNewConfig(configText, true);
            }
        }

        /// <summary>
        /// Catches loss of focus from a configuration name tool strip text box 
        /// </summary>
        /// <param name="sender">Configuration text box being edited</param>
        /// <param name="e">Events involved in when the user clicks away from the configuration text box being edited
        /// </param>
        private void configTextBox_LostFocus(object sender, EventArgs e)
        {
            // renamingErrorBox skips this handler while the Leave handler's message box has focus.
            if (keepDropDownOpen && newOrRename != null && !renamingErrorBox)
            {
                // Same duplicate check as the Leave handler; whichever of the two runs first
                // commits, and CheckNewConfig clears newOrRename so the other one does nothing.
                ToolStripTextBox configText = sender as ToolStripTextBox;
                // Searches the menu tool strip items for also being spelt the same as our candidate rename/copy 
                // name ignoring case sensitive names
                foreach (ToolStripItem item in STATUSBAR_ConfigTxRx.DropDownItems)
                {
                    if (item.Text.ToLower() == "<" + configText.Text.ToLower() + ">")
                    {
                        // Stops drop down tool strip menu from blocking the conflicting config name error box
                        STATUSBAR_ConfigTxRx.DropDown.SendToBack();
                        STATUSBAR_ConfigTxRx.DropDown.SendToBack();
                        // Let the user know that they are conflicting with a name that's already taken or is a reserved name
                        MessageBox.Show(this, "Cannot rename config: A config with the name you specified already " +
                                "exists. Specify a different config name.", Resources.ErrorBoxTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Keeps the rename text and disables the menu tool strip from closing as it's normally done
                        // when clicking away from the tool strip menu
                        configText.Text = origName;
                        // The two SendToBack calls are repeated before the box for the same reason
                        // as in the Leave handler.
                        configText.Focus();
                        // The user must pick a different name before the edit can be committed.
                        return;
                    }
                }

                // After making sure that we are not conflicting with a name that is already in use or reserved,
                // call the CheckNewConfig method to make sure that the user is not trying to built a config with
                // the same reserved name or an illegal config name
                CheckNewConfig(configText, true);
                // The mouse position and the form bounds are both in screen coordinates. A click
                // outside the main window's rectangle is treated as leaving the menu altogether.
                Rectangle mainFormBounds = GetInstance().Bounds;
                // Close the drop down menu if the user clicks away from the tool strip menu text box
                if (!(Control.MousePosition.X >= mainFormBounds.X && Control.MousePosition.X 
                        <= mainFormBounds.X + mainFormBounds.Width && 
                        Control.MousePosition.Y >= mainFormBounds.Y && Control.MousePosition.Y 
                        <= mainFormBounds.Y + mainFormBounds.Height))
                {
                    // By this point CheckNewConfig has already committed the edit and cleared
                    // newOrRename; these lines only make sure the drop-down actually closes.
                    keepDropDownOpen = false;
                    newOrRename = null;
                    // With keepDropDownOpen false, the Closing handler no longer cancels this
                    // close.
                    STATUSBAR_ConfigTxRx.DropDown.Close();
                }
            }
        }

        /// <summary>
        /// Catches clicks away from the config tool strip drop down menu and checks if we're in the middle of making a new
        /// config or renaming
        /// </summary>
        /// <param name="sender">ToolStrip object</param>
        /// <param name="e">Events occurring before closing the configuration tool strip drop down menu</param>
        private void ConfigTxRx_DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // While a name is being edited, every close reason except the last branch is
            // cancelled, so clicking an item, switching apps, or clicking elsewhere in the app
            // leaves the menu open.
            if (keepDropDownOpen)
            {
                // The only way an item click closes the menu during an edit is the separator path
                // below.
                if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
                {
                    // lineSeparatorClicked is set in DropDownItemClicked when a non-menu item is
                    // clicked. Hide is called directly because this close is still cancelled.
                    if (lineSeparatorClicked)
                    {
                        keepDropDownOpen = false;
                        STATUSBAR_ConfigTxRx.DropDown.Hide();
                        lineSeparatorClicked = false;
                    }
                    // Cancelled whether or not the separator branch ran; in the separator case the
                    // menu has already been hidden.
                    e.Cancel = true;
                }
                else if (e.CloseReason == ToolStripDropDownCloseReason.AppFocusChange)
                {
                    // Cancelling this close keeps the rename text box alive while another
                    // application has focus.
                    e.Cancel = true;
                }
                else if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked ||
                        e.CloseReason == ToolStripDropDownCloseReason.CloseCalled)
                {
                    // A click elsewhere in the application is handled by the text box's LostFocus
                    // handler instead of closing the menu here. Under Mono an item click also ends
                    // in a CloseCalled close; the program's own closes clear keepDropDownOpen first.
                    e.Cancel = true;
                }
                else
                {
                    // The remaining reasons, such as a keyboard close, discard the edit: keepItem
                    // false drops a new config and restores the original name on rename.
                    if (newOrRename != null)
                    {
                        // If no text box is found, the index ends at the item count and the
                        // indexer throws; this relies on an edit in progress always having a text
                        // box in the menu.
                        int configTextBoxIndex = 0;
                        // Find index of text box in tool strip menu
                        foreach (ToolStripItem item in STATUSBAR_ConfigTxRx.DropDownItems)
                        {
                            if (item is ToolStripTextBox)
                            {
                                break;
                            }
                            configTextBoxIndex++;
                        }
                        // The bounds are checked before the cast, so a missing text box throws
                        // here rather than passing null to CheckNewConfig.
                        var configText = 
                                STATUSBAR_ConfigTxRx.DropDownItems[configTextBoxIndex] as ToolStripTextBox;
                        // keepItem false: a new config is discarded, and a renamed config keeps
                        // its original name.
                        CheckNewConfig(configText, false);
                    }
                }
            }
        }

        /// <summary>
        /// If the user clicks 'Save Changes To Current Config', then we need to rename the current config with '<>'
        /// and also update the config list
        /// </summary>
        private void SaveChangesToCurrentConfig()
        {
            // Changes the current config name to reflect no changes
            STATUSBAR_ConfigTxRx.Text = "Config: " + currentConfig.Name;
            // Dirty state is cleared before the list is updated; nothing in between reads it.
            saveChangesToCurrentConfigToolStripMenuItem.Enabled = false;
            // The status text is reset first to drop the trailing '*' that the device handlers
            // add.
            currentConfigDirty = false;
            // Updates the modified config in the config list with the current config
            for (int i = 0; i < configs.Count; i++)
            {
                // Configs are matched by exact name. The "None" name matches nothing, so saving it
                // only changes the status bar and flags.
                if (configs[i].Name == currentConfig.Name)
                {
                    // A copy is stored so that later edits to currentConfig do not change the
                    // saved entry until it is saved again.
                    configs[i] = currentConfig.Copy();
                    break;
                }
            }
            // Finds the corresponding current config in the config menu tool strip and gets the new tool tip text that
            // is used to display current rx/tx channels
            foreach (var item in STATUSBAR_ConfigTxRx.DropDownItems)
            {
                // Separators and text boxes give null here and are skipped.
                var toolStripMenu = item as ToolStripMenuItem;
                
                // Only real menu items carry a config name and tool tip.
                if (toolStripMenu != null)
                {
                    // Only the first matching menu item has its tool tip updated.
                    if (toolStripMenu.Text == currentConfig.Name)
                    {
                        // The tool tip is rebuilt from the freshly saved device lists.
                        toolStripMenu.ToolTipText = currentConfig.GetToolTipText();
                        // One menu item per config name, so the search stops at the first match.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// If the user selects 'Save As New Config', then we need to create a new config and add it to the list of 
        /// configs as well as create a new tool strip menu item before the 'Save...' button in the configuration menu.
        /// copy all the devices that are checked in the current config to reflect it in the new config (to get the 
        /// settings that were active when generating this new config). This gets triggered by a MouseUpEvent on the
        /// configuraiton tool strip drop down button
        /// </summary>
        private void SaveAsNewConfig()
        {
            // The text box starts with a unique default name such as "New Config" or "New Config
            // (2)", shown without brackets.
            ToolStripTextBox tsTextBox = new ToolStripTextBox();
            // The same unique-name rule used when committing a copy is applied to the default
            // text.
            tsTextBox.Text = GetNextAvailableName("New Config");
            // Enter, Leave, and losing focus all go through the duplicate check and then
            // CheckNewConfig. Leave and LostFocus are handled once Mono's drop-down has finished
            // walking its items, which CheckNewConfig changes.
            tsTextBox.KeyDown += new KeyEventHandler(configTextBox_KeyDown);
            tsTextBox.Leave += (s, ev) => BeginInvoke(new EventHandler(configTextBox_Leave), s, ev);
            // Both Leave and LostFocus are attached; the newOrRename null check in CheckNewConfig
            // makes only the first one take effect.
            tsTextBox.LostFocus += (s, ev) => BeginInvoke(new EventHandler(configTextBox_LostFocus), s, ev);
            // maxCharacterLimit caps typed names; the brackets added later are not counted.
            tsTextBox.MaxLength = maxCharacterLimit;
            // Flag keeps track to know which button was selected in the configuration menu. This becomes important
            // when you press 'Enter' to create a new config. var it will show that you are making a new config instead
            // of renaming an existing config.
            newOrRename = true;
            // origName is what an empty or all-whitespace entry falls back to.
            origName = tsTextBox.Text;
            // Inserting at configs.Count assumes the config menu items are exactly the first
            // configs.Count drop-down items, so the box goes right after the last config. "Cancel
            // Saving" removes it at the same index.
            STATUSBAR_ConfigTxRx.DropDownItems.Insert(configs.Count, tsTextBox);
            // Set after the box is inserted so the Closing handler knows to keep the menu open.
            keepDropDownOpen = true;
            // Focus is what lets the box's Leave and LostFocus handlers fire later.
            tsTextBox.Focus();
            // Toggles the 'Save As New Config' button in the config menu
            STATUSBAR_ConfigTxRx.DropDownItems[STATUSBAR_ConfigTxRx.DropDownItems.Count - 1].Text = "Cancel Saving";
        }

        /// <summary>
        /// Event that catches when the user clicks a button in the device menu tool strip
        /// </summary>
        /// <param name="sender">ToolStrip object</param>
        /// <param name="e">Events that occur when clicking a button in the device tool strip menu</param>
        private void STATUSBAR_ConfigTxRx_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Determines what button in the config tool strip menu was selected.
            // Receives Save Changes, Save As New Config, Cancel Saving, name_change, cancel_renaming
            if (e.ClickedItem.Text == "Save Changes To Current Config")
            {
                // Entries are matched by their displayed text, so renaming these labels would
                // break the matching here.
                SaveChangesToCurrentConfig();
            }
            else if (e.ClickedItem.Text == "Save As New Config")
            {
                // Opens an inline name box instead of saving straight away.
                SaveAsNewConfig();
            }
            else if (e.ClickedItem.Text == "Cancel Saving")
            {
                // Cancelling a new config removes the text box from the same index it was inserted
                // at, configs.Count.
                keepDropDownOpen = false;
                // This relies on the config list not having changed size since SaveAsNewConfig
                // inserted the box.
                STATUSBAR_ConfigTxRx.DropDownItems.RemoveAt(configs.Count);
                // newOrRename is cleared so that a Leave or LostFocus on the removed box does
                // nothing.
                newOrRename = null;
                // Restores the toggle's label.
                e.ClickedItem.Text = "Save As New Config";
            }
            else if (e.ClickedItem.Text == "Cancel Renaming")
            {
                // Clearing these flags before removing the text box stops the Closing and
                // LostFocus handlers from committing the rename.
                keepDropDownOpen = false;
                // With newOrRename null, CheckNewConfig ignores any late focus event from the
                // removed box.
                newOrRename = null;
                // Only one text box is expected in the menu at a time.
                foreach (ToolStripItem item in STATUSBAR_ConfigTxRx.DropDownItems)
                {
                    if (item is ToolStripTextBox)
                    {
                        // The index is read before removal so the original item goes back into the
                        // same slot.
                        int configTextBoxIndex = STATUSBAR_ConfigTxRx.DropDownItems.IndexOf(item);
                        STATUSBAR_ConfigTxRx.DropDownItems.Remove(item);
                        // The original menu item is restored from the context menu's Tag, which is
                        // expected to hold the ToolStripMenuItem being renamed.
                        STATUSBAR_ConfigTxRx.DropDownItems.Insert(configTextBoxIndex,
                                configsContextMenu.Tag as ToolStripMenuItem);
                        // Break is needed: the collection has changed and enumeration cannot
                        // continue.
                        break;
                    }
                }
                // Restores the toggle's label after renaming is cancelled.
                e.ClickedItem.Text = "Save As New Config";
            }
            else
            {
                // If the drop down is not being kept open, then the normal config menu is visible.
                if (!keepDropDownOpen)
                {
                    // A config item click is ignored while an edit is in progress;
                    // configDirtyWarningBox is still reset at the end.
                    ToolStripMenuItem toolStripItem = e.ClickedItem as ToolStripMenuItem;

                    // A line separator was clicked so we keep the drop down open and focused
                    if (toolStripItem == null)
                    {
                        // Only separators and other non-menu items reach here, so the menu is kept
                        // open and the Closing handler hides it through lineSeparatorClicked.
                        keepDropDownOpen = true;
                        // The Closing handler clears this flag once it has hidden the drop-down.
                        lineSeparatorClicked = true;
                        // Focus is kept on the drop-down so it stays usable.
                        STATUSBAR_ConfigTxRx.DropDown.Focus();
                        // Nothing else is done for a separator click.
                        return;
                    }

                    // Prompt the user to save the changes made to the current config
                    if (currentConfigDirty && !configDirtyWarningBox)
                    {
                        // configDirtyWarningBox suppresses this prompt when the switch comes from
                        // CheckNewConfig committing a new copy.
                        if (options.PromptSavingConfigs)
                        {
                            // An unnamed, changed config can only be saved as a new config, which
                            // needs a name first, so the switch is abandoned.
                            if (currentConfig.Name == "None")
                            {
                                // Both the form and the drop-down are sent back so the modal box
                                // is not hidden behind them.
                                this.SendToBack();
                                STATUSBAR_ConfigTxRx.DropDown.SendToBack();
                                DialogResult dr = MessageBox.Show(this,
                                        "Do you want to save the current config?", WINDOW_TITLE,
                                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                                // Yes starts naming a new config and returns without switching;
                                // the user has to click the target config again afterwards.
                                if (dr == DialogResult.Yes)
                                {
                                    // The switch is not carried out in this branch.
                                    SaveAsNewConfig();
                                    // Switching stops here while the new config is being named.
                                    return;
                                }
                                else if (dr == DialogResult.Cancel)
                                    return;
                            }
                            else
                            {
                                // The drop-down is sent back so the prompt is not hidden behind
                                // it.
                                this.SendToBack();
                                STATUSBAR_ConfigTxRx.DropDown.SendToBack();
                                // Substring strips the '<' and '>' around the stored name, so
                                // "<Bench>" is shown as "Bench".
                                DialogResult dr = MessageBox.Show(this, "Do you want to save the changes to " +
                                        currentConfig.Name.Substring(1, currentConfig.Name.Length - 2) + "?",
                                        WINDOW_TITLE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                                // Yes saves the changes and then goes on to switch configs.
                                if (dr == DialogResult.Yes)
                                {
                                    // The save runs before currentConfig is replaced below.
                                    SaveChangesToCurrentConfig();
                                }
                                else if (dr == DialogResult.Cancel)
                                {
                                    // Cancel leaves the current config active and unchanged.
                                    return;
                                }
                            }
                        }
                    }

                    // The item is checked first, and all other items are unchecked in the loop
                    // below.
                    toolStripItem.Checked = true;
                    // The status text comes from the item's text, which is already in bracketed
                    // form.
                    STATUSBAR_ConfigTxRx.Text = "Config: " + toolStripItem.Text;
                    // A freshly loaded config has no unsaved changes.
                    saveChangesToCurrentConfigToolStripMenuItem.Enabled = false;
                    // Cleared so that the next device toggle marks the config dirty again.
                    currentConfigDirty = false;
                    // Updates the checked value of the config
                    foreach (ToolStripItem item in STATUSBAR_ConfigTxRx.DropDownItems)
                    {
                        // Separators and text boxes are skipped.
                        ToolStripMenuItem temp = item as ToolStripMenuItem;
                        if (temp != null)
                        {
                            // Every other menu item is unchecked, so exactly one config shows as
                            // checked.
                            if (temp != toolStripItem)
                            {
                                // This includes fixed entries such as 'Save Changes To Current
                                // Config' that are also menu items.
                                temp.Checked = false;
                            }
                        }
                    }

                    // Changes the current config to the selected config and copys all its settings to the current config.
                    for (int i = 0; i < configs.Count; i++)
                    {
                        // Configs are matched to the menu item by exact text. If nothing matches,
                        // currentConfig keeps its old device sets while the status bar shows the
                        // new name.
                        if (configs[i].Name == toolStripItem.Text)
                        {
                            // A copy is taken so that device toggles change only currentConfig
                            // until the changes are saved.
                            currentConfig = configs[i].Copy();
                            // Config names are unique, so the first match is the selected one.
                            break;
                        }
                    }

                    // Updates the channel numbers of the tx/rx devices
                    STATUSBAR_TxDevices.ToolTipText = currentConfig.GetTxDevicesList(configs[0].TxDevices);
                    // configs[0] supplies the full device lists that the tool tips are built
                    // against; both calls depend on configs never being empty.
                    STATUSBAR_RxDevices.ToolTipText = currentConfig.GetRxDevicesList(configs[0].RxDevices);
                    // Checks/unchecks the Tx/Rx devices based off the config choice
                    foreach (ToolStripItem item in STATUSBAR_TxDevices.DropDownItems)
                    {
                        // Separators are skipped.
                        var temp = item as ToolStripMenuItem;
                        if (temp != null)
                        {
                            // Matched by device text, which is the menu label.
                            temp.Checked = currentConfig.TxDevices.Contains(temp.Text);
                        }
                    }

                    // Unlike TX, changing an RX selection also connects to or disconnects from the
                    // engine.
                    foreach (ToolStripItem item in STATUSBAR_RxDevices.DropDownItems)
                    {
                        // Separators are skipped.
                        var temp = item as ToolStripMenuItem;
                        if (temp != null)
                        {
                            // The checked state follows the config's RX set.
                            temp.Checked = currentConfig.RxDevices.Contains(temp.Text);

                            // Every listed RX device gets a connect call, even if it is already
                            // connected.
                            if (temp.Checked)
                            {
                                // Devices are connected by name.
                                SBE2Connect.ConnectToDevice(temp.Text);
                            }
                            else
                            {
                                // deviceIDs is indexed directly, so an RX menu entry with no
                                // recorded ID throws KeyNotFoundException.
                                SBE2Connect.DisconnectFromDevice(deviceIDs[temp.Text]);
                            }
                        }
                    }
                }
            }
            // Reset on every click so the prompt suppression applies only to the single click
            // raised by CheckNewConfig.
            configDirtyWarningBox = false;
        }

        /// <summary>
        /// Whenever the tx rx drop down menu closes, we want to suppress that action if there is an exception made
        /// that has anything to do with wanting the menu to stay open (renaming/making a new config).
        /// </summary>
        /// <param name="sender">ToolStrip element</param>
        /// <param name="e">Closing events of the tx rx drop down menu</param>
        private void TxRxDevices_DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // Item clicks never close the device menus, so several devices can be toggled in one
            // visit.
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
            {
                // Other close reasons close the menu as usual.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Event for catching tx device being selected and displaying a tooltip of the current tx devices in a drop
        /// down menu 
        /// </summary>
        /// <param name="sender">Tx device component being selected</param>
        /// <param name="e">This determines what device was selected and which menu it was looking down on</param>
        private void STATUSBAR_TxDevices_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Check to see if the user is switching off one of the default configs
            int index = 0;
            // Loop position lines up with the first three config menu items: index 0 is
            // DEFAULT_CONFIG, 1 is DEFAULT_CONFIG_USB, and 2 is DEFAULT_CONFIG_COM.
            string[] defaultConfigs = new string[] { DEFAULT_CONFIG, DEFAULT_CONFIG_USB, DEFAULT_CONFIG_COM };
            // Changing the devices of a default config turns it into an unnamed "None" config
            // rather than marking the default as modified.
            foreach (string config in defaultConfigs)
            {
                // Only the current config's name is compared.
                if (config == currentConfig.Name)
                {
                    // The defaults stay unchanged in configs; only currentConfig is renamed.
                    currentConfig.Name = "None";
                    // No '*' is added for "None"; the save entry stays disabled because "None" can
                    // only be saved as a new config.
                    STATUSBAR_ConfigTxRx.Text = "Config: None";
                    // Set dirty so that switching away prompts the user.
                    currentConfigDirty = true;
                    (STATUSBAR_ConfigTxRx.DropDownItems[index] as ToolStripMenuItem).Checked = false;
                    // After a match, index is below the array length, which keeps the next block
                    // from running.
                    break;
                }
                // index reaches defaultConfigs.Length only when the current config is not a
                // default.
                index++;
            }
            // Only the first change to a named config adds the '*'; later toggles see
            // currentConfigDirty already set.
            if (index == defaultConfigs.Length && currentConfig.Name != "None" && !currentConfigDirty)
            {
                // The marked text keeps the "Config: " prefix that the other paths show.
                STATUSBAR_ConfigTxRx.Text = "Config: " + currentConfig.Name + "*";
                // Saving is enabled for named configs only.
                saveChangesToCurrentConfigToolStripMenuItem.Enabled = true;
                // Marked dirty so the next switch prompts.
                currentConfigDirty = true;
            }
            // The menu has not yet toggled Checked at this point, so unchecked means the device is
            // being added.
            ToolStripMenuItem toolStripItem = e.ClickedItem as ToolStripMenuItem;
            // The Checked value read here is the state from before the click.
            if (!toolStripItem.Checked)
            {
                // Adding a device that is already listed is not guarded against.
                currentConfig.TxDevices.Add(toolStripItem.Text);
            }
            else
            {
                // Removing a device only affects the current config.
                currentConfig.TxDevices.Remove(toolStripItem.Text);
            }
            // The tool tip is built against the full TX list in configs[0].
            STATUSBAR_TxDevices.ToolTipText = currentConfig.GetTxDevicesList(configs[0].TxDevices);
        }

        /// <summary>
        /// Event that catches a user selecting a rx device in the device tool strip menu
        /// </summary>
        /// <param name="sender">Rx device being selected</param>
        /// <param name="e">Event that gives you ownership of the rx device being clicked and which drop down
        /// tool strip menu is being affected by the click</param>
        private void STATUSBAR_RxDevices_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Check to see if the user is switching off one of the default configs
            int index = 0;
            // Same default-config check as for TX, matched by position in the config menu.
            string[] defaultConfigs = new string[] { DEFAULT_CONFIG, DEFAULT_CONFIG_USB, DEFAULT_CONFIG_COM };
            // A change to a default config makes it "None".
            foreach (string config in defaultConfigs)
            {
                // Only the current config's name is compared.
                if (config == currentConfig.Name)
                {
                    // The default in configs stays unchanged.
                    currentConfig.Name = "None";
                    // "None" gets no '*' and no enabled save entry.
                    STATUSBAR_ConfigTxRx.Text = "Config: None";
                    // Set dirty so that switching away prompts the user.
                    currentConfigDirty = true;
                    (STATUSBAR_ConfigTxRx.DropDownItems[index] as ToolStripMenuItem).Checked = false;
                    // After a match, index is below the array length, which keeps the next block
                    // from running.
                    break;
                }
                // index reaches defaultConfigs.Length only when the current config is not a
                // default.
                index++;
            }
            // Only the first change to a named config adds the '*'.
            if (index == defaultConfigs.Length && currentConfig.Name != "None" && !currentConfigDirty)
            {
                // Same marked text as the TX handler.
                STATUSBAR_ConfigTxRx.Text = currentConfig.Name + "*";
                // Saving is enabled for named configs only.
                saveChangesToCurrentConfigToolStripMenuItem.Enabled = true;
                // Marked dirty so the next switch prompts.
                currentConfigDirty = true;
            }

            // Checked still holds the state from before the click.
            ToolStripMenuItem toolStripItem = e.ClickedItem as ToolStripMenuItem;

            // Unchecked before the click means the device is being turned on.
            if (!toolStripItem.Checked)
            {
                // The device is added to the config before it is connected.
                currentConfig.RxDevices.Add(toolStripItem.Text);
                // RX selection changes the live engine connection straight away, not only the
                // saved config.
                SBE2Connect.ConnectToDevice(toolStripItem.Text);
            }
            else
            {
                // The device is removed from the config before it is disconnected.
                currentConfig.RxDevices.Remove(toolStripItem.Text);
                // deviceIDs must hold an entry for this device name or the lookup throws.
                SBE2Connect.DisconnectFromDevice(deviceIDs[toolStripItem.Text]);
            }
            
            // The tool tip is built against the full RX list in configs[0].
            STATUSBAR_RxDevices.ToolTipText = currentConfig.GetRxDevicesList(configs[0].RxDevices);
        }
        #endregion

        #region Connect To Bus Engine
        /// <summary>
        /// Connects to the specified bus engine
        /// </summary>
        /// <param name="newHost">New host IP Address</param>
        /// <param name="newPort">New host port</param>
        public void Connect(String newHost, String newPort)
        {

            // Any existing session is closed first, so a reconnect goes through Disconnect, which
            // resets the config to configs[0].
            if (connected)
            {
                // Disconnect resets the status bar and the current config.
                Disconnect();
            }

            //Connect to new host
            bool connectResult = SBE2Connect.Connect(newHost, Convert.ToInt32(newPort, 10), MainForm.WINDOW_TITLE);

            // The port text is parsed as base 10, so non-numeric text throws FormatException
            // before any connect attempt.
            if (connectResult)
            {
                // The engine version is read only after a successful connection.
                galteMexEngine2Version = SBE2Connect.GetEngineVersion();

                // The trace line marks the start of a session.
                System.Diagnostics.Trace.WriteLine("***** Connection to engine established *****");
               
                //Set new form title
                this.Text = "GalteMex Monitor 2 (Connected)";

                //Update flags
                connected = true;

                //Start isConnected timer
                isConnectedTimer.Start();

                // Both timers are started only after a successful connection; Disconnect stops
                // both.
                setRowTimer.Start();
                // The splash is closed on both success and failure.
                splash.Close();

            }
            else
            {
                //Connection Failed
                splash.Close();
                // The splash is closed before the error box so the box is not hidden behind it.
                MessageBox.Show(this, "Failed to connect to GalteMex Engine 2.",
                    Resources.ErrorBoxTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                // Reached only on a failed connection.
                this.Text = "GalteMex Monitor 2 (Not Connected)";
            }
        }
        #endregion

        #region Disconnect From Bus Engine
        /// <summary>
        /// Disconnects from the bus engine
        /// </summary>
        public void Disconnect()
        {

            // The engine session is closed before the local state is reset.
            SBE2Connect.Disconnect();
            // The trace line marks the end of a session.
            System.Diagnostics.Trace.WriteLine("***** Disconnected from engine *****");

            // Cleared early so the data callback, which checks connected first, drops any late
            // messages.
            connected = false;
            // Timers are stopped so no UI updates run against a closed session.
            isConnectedTimer.Stop();
            // The row timer is stopped as well.
            setRowTimer.Stop();

            //Set title to 'Not Connected'
            this.Text = "GalteMex Monitor 2 (Not Connected)";
            // The device menus show no devices until the next connection.
            STATUSBAR_TxDevices.Text = "Engine Not Present";
            // Same reset for the RX menu.
            STATUSBAR_RxDevices.Text = "Engine Not Present";
            // The tool tips are cleared along with the labels.
            STATUSBAR_TxDevices.ToolTipText = "";
            // Same reset for the RX tool tip.
            STATUSBAR_RxDevices.ToolTipText = "";

            // Reset configuration to the first config
            currentConfig = configs[0].Copy();
            // configs[0] is the fallback config; this throws if configs is empty.
            STATUSBAR_ConfigTxRx.Text = "Config: " + currentConfig.Name;

            // The menu is expected to list configs first. The loop stops at the first non-menu
            // item, so items after it keep their checked state.
            foreach (var item in STATUSBAR_ConfigTxRx.DropDownItems)
            {
                // A null cast marks the end of the config section.
                var temp = item as ToolStripMenuItem;
                
                // Stops at the first separator.
                if (temp == null)
                {
                    // Items after the separator are left untouched.
                    break;
                }
                
                // Exactly the first config is left checked.
                if (temp.Text == currentConfig.Name)
                {
                    temp.Checked = true;
                }
                else
                {
                    temp.Checked = false;
                }
            }

            // A freshly reset config has no unsaved changes.
            currentConfigDirty = false;
        }
        #endregion

        #region SBE2Connect.DataCallback
        /// <summary>
        /// Responsible for handling data messages recieved from the bus engine
        /// </summary>
        /// <param name="DeviceID">ID of the device from which the message originated</param>
        /// <param name="pData">Message Data</param>
        /// <param name="Length">Message length</param>
        /// <param name="absTime">Time Message was Received</param>
        private unsafe void SBE2Connect_DataCallbackEvent(int DeviceID, IntPtr pData, uint Length, DateTime absTime)
        {
            // buf[0] is the hardware status byte and buf[1] is the first payload byte, so at least
            // 2 bytes are needed.
            if (connected == false || Length < 2)
            {
                return;
            }

            // The buffer is read only within this call.
            byte* buf = (byte*)pData.ToPointer();
            // Status bits: bit 0 set means a trailing 2-byte timestamp; the value 0x08 exactly
            // marks a device message.
            byte hwStatus = buf[0];

            //Define Variables
            UInt64 relTimeStamp = 0;
            // absTS is the 16-bit big-endian timestamp taken from the last two bytes.
            UInt16 absTS = 0;
            // The raw view is built as uppercase hex pairs separated by spaces.
            StringBuilder rawMessage = new StringBuilder();
            StringBuilder asciiMessage = new StringBuilder();
            // Defaults to empty for each view.
            string raw = "";
            string shortMessage = "";
            string decodeR = "";
            string ascii = "";
            // 12-hour time with milliseconds.
            string absTimeString = absTime.ToString("hh:mm:ss.fff tt");

            // Only bit 0 is tested, so other status bits do not affect whether there is a
            // timestamp.
            bool hasTimestamp = ((hwStatus & 0x01) == 0x01);
            // The completion code, when present, sits just before the timestamp.
            bool hasCompletionCode = HasCompletionCode(hwStatus);
            // Exact equality: any other bit set together with 0x08 counts as a bus message.
            bool isDeviceMessage = (hwStatus == 0x08);

            // Number of trailing bytes (timestamp and completion code) at the end of the message
            int trailingBytes;
            // The trailer is stripped only if at least one payload byte would be left besides the
            // status byte. Example: with a timestamp and completion code, Length 5 gives
            // trailingBytes 3.
            if (hasTimestamp && hasCompletionCode && Length >= 5)
            {
                // 2 timestamp bytes plus 1 completion code byte.
                trailingBytes = 3;
            }
            else if (hasTimestamp && Length >= 4)
            {
                // Timestamp only.
                trailingBytes = 2;
            }
            else if (hasCompletionCode && Length >= 3)
            {
                // Completion code only.
                trailingBytes = 1;
            }
            else
            {
                // A message too short for its trailer keeps all of its bytes in the short and
                // ASCII views.
                trailingBytes = 0;
            }

            //If (timestamp is being recorded) then calculate timestamp
            if (hasTimestamp)
            {
                // The lock on recievedFirstMessage covers the per-device timestamp state, which
                // the callback reads and updates.
                lock (recievedFirstMessage)
                {
                    //Grab Timestamp
                    absTS = (UInt16)((buf[Length - 2] << 8) | buf[Length - 1]);

                    // If a message has already been recorded, then get the elapsed time
                    if (recievedFirstMessage[DeviceID])
                    {
                        // Wall-clock time since the last message that passed the filter, used to
                        // detect rollovers of the 16-bit counter.
                        double timeElapsed = (absTime - LastAbsTimeStamps[DeviceID]).TotalMilliseconds;
                        // Zero or negative elapsed time counts as no rollover.
                        UInt64 overflow = 0;
                        if (timeElapsed > 0)
                        {
                            // Whole 0xFFFF-millisecond periods since the last message, treating
                            // one counter tick as 1 ms. Example: 140000 ms elapsed gives overflow
                            // 2.
                            overflow = Convert.ToUInt64(Math.Floor(timeElapsed / 0xFFFF));
                        }

                        // If it has been more than a 16-bit timestamp rollover, calculate the proper time passed
                        if (overflow > 0)
                        {
                            // With overflow 2, absTS 100 and a last value of 60000, this gives
                            // 2*65535 + 100 - 60000 = 71170.
                            relTimeStamp = (overflow * 0xFFFF) + (ulong)absTS - LastRelTimeStamps[DeviceID];
                        }
                        // Otherwise, just use the relative timestamps
                        else
                        {
                            // The cast to UInt16 makes a single wraparound come out right.
                            // Example: absTS 10 and last 65530 gives (UInt16)(-65520) = 16.
                            relTimeStamp = (UInt16)(absTS - LastRelTimeStamps[DeviceID]);
                        }
                    }
                    else
                    {
                        // The first recorded message gets a 0 timestamp
                        recievedFirstMessage[DeviceID] = true;
                        // The first message from a device has no earlier timestamp to measure
                        // against.
                        relTimeStamp = 0;
                    }
                }
            }

            // Get Raw string
            for (int i = 0; i < Length; i++)
            {
                // A space goes between bytes, so each byte after the first takes 3 characters.
                if (i != 0)
                {
                    rawMessage.Append(" ");
                }
                // The raw string includes the status byte and any trailer.
                rawMessage.Append(buf[i].ToString("X2"));
            }
            // Example: bytes 01 A2 0F give "01 A2 0F".
            raw = rawMessage.ToString();

            // Get device name
            string deviceName = "";
            // deviceNames is locked because it is shared with other threads.
            lock(deviceNames)
            {
                // An unknown device ID gets an empty name.
                if (deviceNames.ContainsKey(DeviceID))
                {
                    // The name is used by the views, the log, and the firmware lookup.
                    deviceName = deviceNames[DeviceID];
                }
            }

            // Gets the firmware version and hides the message from the monitor
            if (numOfDevices > 0 && Length > 2 && isDeviceMessage && buf[1] == 0x92)
            {
                // The firmware lookup is guarded while devices are counted down.
                lock (firmware_lookup)
                {
                    // numOfDevices is checked again under the lock so the event is set only once.
                    // One reply per device name is kept; duplicates are ignored.
                    if (numOfDevices > 0 && !firmware_lookup.ContainsKey(deviceName))
                    {
                        // The first 9 characters of the decoded text are dropped, so this expects
                        // decoded text at least 9 characters long.
                        firmware_lookup.Add(deviceName, decoder.Decode(raw).Remove(0, 9));
                        // GetFirmwareEvent is signalled when the last expected reply arrives.
                        if (--numOfDevices == 0)
                        {
                            // A waiting thread is released when all replies are in.
                            GetFirmwareEvent.Set();
                        }
                    }
                }
                // Firmware replies are returned early and never reach the message list, the log,
                // or filter actions.
                Trace.WriteLine("Firmware Message Hidden");
                // Returned before the filter timestamps update, so these replies do not count
                // toward rollover tracking.
                return;
            }

            // Only log & update the message view if its passed the current filter
            if (filters.Include(buf, Length))
            {
                // Update timestamps
                if (hasTimestamp)
                {
                    // The stored timestamps are updated only for messages that pass the filter, so
                    // relative times measure from the last shown message, not the last received
                    // one.
                    LastRelTimeStamps[DeviceID] = absTS;
                }
                // The wall-clock time is stored even without a hardware timestamp and is used for
                // rollover detection.
                LastAbsTimeStamps[DeviceID] = absTime;

                //Grab short and ascii displays
                if (isDeviceMessage)
                {
                    // A device message keeps the full raw string, status byte included.
                    shortMessage = raw;
                }
                else
                {
                    // Removing 3 characters drops the status byte and its following space.
                    shortMessage = raw.Remove(0, 3);
                    // The trailing bytes are removed at 3 characters each.
                    if (trailingBytes > 0)
                    {
                        // Example: "01 A2 0F 12 34" with a 2-byte timestamp becomes "A2 0F".
                        shortMessage = shortMessage.Remove(shortMessage.Length - trailingBytes * 3);
                    }
                }
                // The decoder is given the full raw string, including the status byte.
                decodeR = decoder.Decode(raw);

                // The user-defined decode text is appended only when scaling is shown.
                if (scalingDisplayed)
                {
                    // It is appended to the standard decode text.
                    decodeR += userDecode.decodeMessage(raw);
                }

                // Get ascii message
                for (int i = 1; i < Length - trailingBytes; i++)
                {
                    // Each byte is treated as one UTF-16 code unit, so bytes from 0x80 to 0xFF can
                    // still pass IsLetterOrDigit as Latin-1 letters.
                    char asciiChar = (char)buf[i];
                    // Anything that is not a letter or digit is shown as '.'.
                    if (Char.IsLetterOrDigit(asciiChar))
                    {
                        // Only the payload is covered: the status byte and the trailer are
                        // skipped.
                        asciiMessage.Append(asciiChar);
                    }
                    else
                        asciiMessage.Append('.');
                }
                // One character per payload byte.
                ascii = asciiMessage.ToString();

                // The direction and bus type both come from the status byte.
                string txrx = IsTXRX(hwStatus);
                string busType = GetBusType(hwStatus);
                // Device messages show an empty relative time.
                string relTimeString = isDeviceMessage ? "" : relTimeStamp.ToString();

                // Add the message to the message list
                lock(messageList)
                {
                    // The message number is incremented under the messageList lock so list entries
                    // get unique, ordered numbers.
                    messageNum++;
                    // messageNum is read again outside this lock when the message is logged below.
                    messageList.Add(messageNum.ToString(), deviceName, txrx, busType, relTimeString, absTimeString,
                        raw, decodeR, shortMessage, ascii);
                    // MessageWatcher runs under the same lock, which also guards its own buffers.
                    MessageWatcher(messageNum.ToString(), deviceName, txrx, busType, relTimeString, absTimeString,
                        raw, decodeR, shortMessage, ascii);
                    // dirty tells the UI that new rows are waiting.
                    dirty = true;
                }

                // Add the message to the current logger
                lock(logger)
                {
                    // Each logging mode writes the same leading columns plus one message view.
                    if (logger.CurrentLogging != Logger.Logging.Off)
                    {
                        // Raw logs the hex string.
                        if (logger.CurrentLogging == Logger.Logging.Raw)
                        {
                            // The column order is number, device, relative time, bus, direction,
                            // content.
                            logger.AddMessage(new string[] { messageNum.ToString(), deviceName, relTimeString, busType, txrx, raw });
                        }
                        else if (logger.CurrentLogging == Logger.Logging.Decode)
                        {
                            // Decode logs the decoded text.
                            logger.AddMessage(new string[] { messageNum.ToString(), deviceName, relTimeString, busType, txrx, decodeR });
                        }
                        else if (logger.CurrentLogging == Logger.Logging.Short)
                        {
                            // Short logs the payload without the status byte or trailer.
                            logger.AddMessage(new string[] { messageNum.ToString(), deviceName, relTimeString, busType, txrx, shortMessage });
                        }
                        else if (logger.CurrentLogging == Logger.Logging.ASCII)
                            logger.AddMessage(new string[] { messageNum.ToString(), deviceName, relTimeString, busType, txrx, ascii });
                        // WYSIWYG mode 
                        else if (logger.CurrentLogging == Logger.Logging.WYSIWYG)
                        {
                            // WYSIWYG logs the visible grid columns in their display order.
                            string[] msg = null;
                            // Lock to read the column data
                            lock (messageView)
                            {
                                // Read under the messageView lock so the column layout does not
                                // change while it is read.
                                var numColumns = messageView.Columns.Cast<DataGridViewColumn>().Count(c => c.Visible);
                                // With no visible columns, msg stays null and is still passed to
                                // AddMessage.
                                if (numColumns > 0)
                                {
                                    // The array is sized to the visible column count.
                                    msg = new String[numColumns];
                                    // Slots are filled in order, so unrecognised column names
                                    // leave null slots at the end.
                                    var columnCount = 0;
                                    // WYSIWYG_ColumnOrder must hold at least numColumns entries.
                                    for (int i = 0; i < numColumns; i++)
                                    {
                                        // Each case copies the matching view string.
                                        switch (WYSIWYG_ColumnOrder[i])
                                        {
                                            case ("MsgNum"):
                                                msg[columnCount++] = messageNum.ToString();
                                                break;
                                            case ("Port"):
                                                msg[columnCount++] = deviceName;
                                                break;
                                            case ("TxRx"):
                                                msg[columnCount++] = txrx;
                                                break;
                                            case ("Bus"):
                                                msg[columnCount++] = busType;
                                                break;
                                            case ("RelTS"):
                                                msg[columnCount++] = relTimeString;
                                                break;
                                            case ("AbsTS"):
                                                msg[columnCount++] = absTimeString;
                                                break;
                                            case ("Raw"):
                                                msg[columnCount++] = raw;
                                                break;
                                            case ("Decode"):
                                                msg[columnCount++] = decodeR;
                                                break;
                                            case ("Short"):
                                                msg[columnCount++] = shortMessage;
                                                break;
                                            case ("Ascii"):
                                                msg[columnCount++] = ascii;
                                                break;
                                        }
                                    }
                                }
                                // Logged while messageView is still locked.
                                logger.AddMessage(msg);
                            }
                        }
                    }
                }
            }

            // Filter actions run for every message that gets this far, whether or not it passed
            // the filter; relTimeStamp is 0 when there is no timestamp.
            filters.DoAction(buf, Length, deviceName, raw, relTimeStamp);
        }
        #endregion

        #region MessageWatcher

        /// <summary>
        /// The raw string is padded to 47 characters, which is 16 bytes in "XX " form without a
        /// trailing space, so short messages line up.
        /// </summary>
        private void MessageWatcher(String msgN, String port, String tx_rx, String bus, String realtime, String time, String rawM, String decodeM, String shortM, String asciiM)
        {
            // Longer strings are left as they are.
            if (rawM.Length < 47)
            {
                // Pads with spaces up to 47 characters.
                for (int i = rawM.Length; i < 47; i++)
                {
                    // Example: a 5-byte raw string of 14 characters gets 33 spaces.
                    rawM += " ";
                }
            }
            // The first message is always kept.
            if (Fixed_Message.Count < 1)
            {
                // It is added to Fixed_Message and its raw text is stored as well.
                Fixed_Message.Add(msgN, port, tx_rx, bus, realtime, time, rawM, decodeM, shortM, asciiM);
                // index_for15765 is the next free slot in msgs_15765.
                msgs_15765[index_for15765++] = rawM;
            }
            else
            {
                // check_repeats decides whether this message should be kept.
                if (check_repeats(msgN, realtime, time, rawM, decodeM, shortM, asciiM, Fixed_Message, rawM))
                {
                    // Kept messages go into both Fixed_Message and msgs_15765.
                    Fixed_Message.Add(msgN, port, tx_rx, bus, realtime, time, rawM, decodeM, shortM, asciiM);
                    // The replacement array is 2 slots larger than the current one.
                    string[] tempMessage = new string[msgs_15765.Length + 2];
                    // added counts the entries copied across.
                    int added = 0;

                    // The array grows only when the index has reached its end.
                    if (index_for15765 >= msgs_15765.Length)
                    {
                        // Existing entries are copied into the larger array.
                        for (added = 0; added < msgs_15765.Length; added++)
                        {
                            tempMessage[added] = msgs_15765[added];
                        }
                        // The new message goes into the first slot after the copied entries,
                        // and the index moves past it. The last new slot gets "0" like the
                        // others, since check_repeats stops its scan at "0" and a null would throw.
                        tempMessage[added] = rawM;
                        tempMessage[added + 1] = "0";
                        index_for15765 = added + 1;
                        // The array is replaced with the larger copy.
                        msgs_15765 = tempMessage;
                    }
                    else
                       msgs_15765[index_for15765++] = rawM;      
                  }              
            }
        }
        #endregion
    }
}
