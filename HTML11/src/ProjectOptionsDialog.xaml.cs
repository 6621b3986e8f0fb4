using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace HTML11
{
    //
    // ProjectOptionsDialog
    //
    // Edits a project's redirect rules, in an order set by dragging: OK writes them into the project
    // options it was given
    //
    public partial class ProjectOptionsDialog : Window
    {
        //
        // Construct
        //
        public ProjectOptionsDialog(ProjectOptions projectOptions, string projectName)
        {
            InitializeComponent();
            this.projectOptions = projectOptions;
            dragDropHandler = MoveRule;
            projectTextBlock.Text = "Redirect rules of " + projectName + ", applied from the top to the project-relative path of a file (Target may use $1 and the like):";

            // Edit copies, so that Cancel changes nothing
            rules = projectOptions.redirectRules.Select(r => new ProjectOptions.RedirectRule() { pattern = r.pattern, target = r.target, stopProcessing = r.stopProcessing }).ToList();
            ShowRules(-1);
        }

        //
        // Write the rules and close
        //
        private void OnOK(object sender, RoutedEventArgs e)
        {
            projectOptions.redirectRules = rules;
            DialogResult = true;
        }

        //
        // Add a rule
        //
        private void OnAdd(object sender, RoutedEventArgs e)
        {
            rules.Add(new ProjectOptions.RedirectRule() { pattern = "^(.*)$", target = "http://localhost/$1" });
            ShowRules(rules.Count - 1);
        }

        //
        // Remove the selected rule
        //
        private void OnRemove(object sender, RoutedEventArgs e)
        {
            int index = rulesListBox.SelectedIndex;
            if (index >= 0)
            {
                rules.RemoveAt(index);
                ShowRules(System.Math.Min(index, rules.Count - 1));
            }
        }

        //
        // Show the selected rule in the editor
        //
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = rulesListBox.SelectedIndex;
            ruleEditor.IsEnabled = index >= 0;
            showingRule = true;
            patternTextBox.Text = index >= 0 ? rules[index].pattern : "";
            targetTextBox.Text = index >= 0 ? rules[index].target : "";
            stopProcessingCheckBox.IsChecked = index >= 0 && rules[index].stopProcessing;
            showingRule = false;
        }

        //
        // Write the editor into the selected rule
        //
        private void OnRuleEdited(object sender, RoutedEventArgs e)
        {
            int index = rulesListBox.SelectedIndex;
            if (showingRule || index < 0)
            {
                return;
            }
            rules[index].pattern = patternTextBox.Text;
            rules[index].target = targetTextBox.Text;
            rules[index].stopProcessing = stopProcessingCheckBox.IsChecked == true;
            ((ListBoxItem)rulesListBox.Items[index]).Content = Describe(rules[index]);
        }

        //
        // Remember the rule a drag may start from
        //
        private void OnDragStart(object sender, MouseButtonEventArgs e)
        {
            dragStart = e.GetPosition(rulesListBox);
            dragIndex = IndexAt(e.OriginalSource);
        }

        //
        // Start dragging once the mouse has moved far enough
        //
        private void OnDragMove(object sender, MouseEventArgs e)
        {
            Vector moved = e.GetPosition(rulesListBox) - dragStart;
            if (e.LeftButton == MouseButtonState.Pressed && dragIndex >= 0 &&
                (System.Math.Abs(moved.X) > SystemParameters.MinimumHorizontalDragDistance || System.Math.Abs(moved.Y) > SystemParameters.MinimumVerticalDragDistance))
            {
                int sourceIndex = dragIndex;
                dragIndex = -1;
                DragDrop.DoDragDrop(rulesListBox, sourceIndex, DragDropEffects.Move);
            }
        }

        //
        // Drop the dragged rule on a rule, or below the last one
        //
        private void OnDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(int)))
            {
                int targetIndex = IndexAt(e.OriginalSource);
                dragDropHandler((int)e.Data.GetData(typeof(int)), targetIndex >= 0 ? targetIndex : rules.Count - 1);
            }
        }

        //
        // Move a rule to another place in the order
        //
        private void MoveRule(int sourceIndex, int targetIndex)
        {
            var rule = rules[sourceIndex];
            rules.RemoveAt(sourceIndex);
            rules.Insert(targetIndex, rule);
            ShowRules(targetIndex);
        }

        //
        // Return the index of the rule shown by the element, or -1
        //
        private int IndexAt(object element)
        {
            var item = ItemsControl.ContainerFromElement(rulesListBox, element as DependencyObject) as ListBoxItem;
            return item == null ? -1 : rulesListBox.Items.IndexOf(item);
        }

        //
        // List the rules and select one
        //
        private void ShowRules(int selectedIndex)
        {
            rulesListBox.Items.Clear();
            foreach (var rule in rules)
            {
                rulesListBox.Items.Add(new ListBoxItem() { Content = Describe(rule) });
            }
            rulesListBox.SelectedIndex = selectedIndex;
        }

        //
        // Return the text that lists a rule
        //
        private static string Describe(ProjectOptions.RedirectRule rule)
        {
            return rule.pattern + "  \u2192  " + rule.target + (rule.stopProcessing ? "  (stop)" : "");
        }

        // Locals
        ProjectOptions projectOptions;
        List<ProjectOptions.RedirectRule> rules;
        DragDropHandler dragDropHandler;
        Point dragStart;
        int dragIndex = -1;
        bool showingRule;
    }
}
