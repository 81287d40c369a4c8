using AnticollisionDataModel.Models;
using AnticollisionDataModel.TeachInModel;
using AnticollisionsystemEvents;
using GallaVik.Configuration;
using GallaVik.Enum;
using GallaVik.GlobalVariables;
using PelroVo;
using CustomInteractiveMessageBoxPopup.ViewModels;
using LanguageSupport.Properties;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using WEnumerations;
using AntiCollision.Enum;
using System.Windows.Media.Animation;
using GallaVik.Event;

namespace AnticollisionDeviceConfiguration.Views
{
    /// <summary>
    /// Interaction logic for AnticollisionDeviceConfigurationView.xaml
    /// </summary>
    public partial class AnticollisionDeviceConfigurationView : UserControl
    {
        private ViewModels.AnticollisionDeviceConfigurationViewModel _viewModel;

        private bool _isLoaded = false;
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Static, so a copied shape is shared by every instance of this view. Copy stores a
        /// reference; paste always clones.
        /// </summary>
        private static PathGeometry _copiedShape;
        private List<int> _copiedPoints;
        private ParentNode _copiedParentNode;
        private int _copiedFieldType;
        private bool _ignoreEvents;
        private ObservableCollection<ParentNode> _nodes { get; set; }
        public AnticollisionDeviceConfigurationView(IEventAggregator eventAggregator, IRegionManager regionManager, ConfigurationHelper pConfigHelper)
        {
            InitializeComponent();

            _viewModel = new ViewModels.AnticollisionDeviceConfigurationViewModel(eventAggregator, regionManager, pConfigHelper);
            this.DataContext = _viewModel;
            this._eventAggregator = eventAggregator;

            // Each time the view becomes visible, path collections are rebuilt after layout at
            // Loaded priority.
            this.IsVisibleChanged += (s, e) =>
            {
                if (this.IsVisible && _viewModel != null)
                {
                    // Ensure all path collections are populated when view becomes visible
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(() =>
                    {
                        _viewModel.RefreshAllPathCollections();
                    }));
                }
            };

            _eventAggregator.GetEvent<LoadingTreeViewEvent>().Subscribe(TreeviewLoading);

            this._eventAggregator.GetEvent<EyeFieldSetVisibilityEvent>().Subscribe(info =>
            {
                HandleShapeVisibility(info.ChildNode, info.ParentNode, info.IsVisible);
            });

            this._eventAggregator.GetEvent<TreeViewDataLoadedEvent>().Subscribe((x) =>
            {
                _nodes = x;
            });

            this._eventAggregator.GetEvent<TeachInStatusEvent>().Subscribe((teachInDto) =>
            {
                // When teach-in starts, the selected child's shape is cleared before the grid is
                // disabled. Editing stays locked until a Detected status arrives; any other status
                // leaves the enabled state as it is. _nodes must already have been set by
                // TreeViewDataLoadedEvent.
                if (teachInDto.LearningStatus == FieldLearningStatusEnum.Learning)
                {
                    HandleClearActionChild(_nodes.SelectMany(p => p.Children).Where(c => c.IsSelected).FirstOrDefault());
                    this.DeviceConfigurationGrid.IsEnabled = false;
                }
                else if (teachInDto.LearningStatus == FieldLearningStatusEnum.Detected)
                {
                    this.DeviceConfigurationGrid.IsEnabled = true;
                }
            });
        }

        /// <summary>
        /// Handles the CanExecute event for clipboard commands
        /// </summary>
        private void HandleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // This is where we check if commands can execute
            if (e.Command == ApplicationCommands.Cut ||
                e.Command == ApplicationCommands.Copy ||
                e.Command == ApplicationCommands.Paste)
            {
                // Explicitly tell WPF to disable these commands
                e.CanExecute = false;
                e.Handled = true;
            }
        }

        private void fieldSetTreeview_Loaded(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as ViewModels.AnticollisionDeviceConfigurationViewModel;
            if (viewModel == null)
                return;

            viewModel.RefreshAllPathCollections();
            viewModel.EnsureFieldTypesSelected();

            // Runs after layout so the item containers exist. On first load, the last field set is
            // expanded and its first child is selected and published.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                int itemCount = fieldSetTreeview.Items.Count;
                if (itemCount == 0) return;

                int lastItemIndex = itemCount - 1;
                var lastTreeViewItem = fieldSetTreeview.ItemContainerGenerator.ContainerFromIndex(lastItemIndex) as TreeViewItem;

                if (lastTreeViewItem != null && lastTreeViewItem.HasItems)
                {
                    // Expand the last treeviewitem
                    lastTreeViewItem.IsExpanded = true;
                    lastTreeViewItem.UpdateLayout();

                    // Select and publish event to the first child
                    var firstChildItem = lastTreeViewItem.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
                    if (firstChildItem != null)
                    {
                        SelectAndPublishFirstChild(firstChildItem);
                    }
                    else
                    {
                        // If not generated yet, subscribe to generator status changes.
                        EventHandler statusHandler = null;
                        statusHandler = (s, args) =>
                        {
                            if (lastTreeViewItem.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                            {
                                lastTreeViewItem.ItemContainerGenerator.StatusChanged -= statusHandler;
                                var childItem = lastTreeViewItem.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
                                if (childItem != null)
                                {
                                    SelectAndPublishFirstChild(childItem);
                                }
                            }
                        };
                        lastTreeViewItem.ItemContainerGenerator.StatusChanged += statusHandler;
                    }
                }
            }), System.Windows.Threading.DispatcherPriority.Loaded);
        }

        private void ClearAllSelection()
        {
            foreach (var node in _viewModel.Nodes)
            {
                node.IsSelected = false;

                foreach (var child in node.Children)
                {
                    child.IsSelected = false;
                }
            }
        }

        private void SelectParentAndChildren(ParentNode parent)
        {
            parent.IsSelected = true;
            foreach (var child in parent.Children)
            {
                child.IsSelected = true;
            }
        }

        private void fieldSetTreeview_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeView tv = sender as TreeView;

            //always switch back to draw polygon when switching between fieldset
            if (tv.SelectedItem is ChildNode)
            {
                _eventAggregator.GetEvent<ShapeCreationEnableEvent>().Publish(true);
            }
            else if (tv.SelectedItem is ParentNode)
            {
                _eventAggregator.GetEvent<ShapeCreationEnableEvent>().Publish(false);
            }

            // Determine the selected item: either a child node or a parent node.
            ChildNode selectedChild = tv.SelectedItem as ChildNode;
            object selectedItem = e.NewValue;

            // Access the view model.
            var vm = this.DataContext as ViewModels.AnticollisionDeviceConfigurationViewModel;
            if (vm != null)
            {
                // Set to null when a child is selected.
                vm.SelectedParentNode = selectedItem as ParentNode;
            }

            // Check if the selected item is a ParentNode.
            if (selectedItem is ParentNode parentNode)
            {
                int i = -1;
                // Finds the field set's index by reference. If it is not found, nothing is
                // published.
                for (int j = 0; j < vm.Nodes.Count; j++)
                {
                    if (vm.Nodes[j] == parentNode)
                    {
                        i = j;
                        parentNode = vm.Nodes[j];
                        break;
                    }
                }

                if (i != -1)
                {
                    NodeIndex nodeIndex = new NodeIndex(i, -1, -1, null, parentNode, parentNode.Children);
                    _eventAggregator.GetEvent<SelectedFieldSetInfo>().Publish(nodeIndex);
                }
            }
            else if (selectedChild != null)
            {
                if (selectedChild != null)
                {
                    int fieldType = selectedChild.FieldType;
                    PathGeometry shape = selectedChild.Shape;

                    // Find the TreeViewItem and parent indexes
                    TreeViewItem treeViewItem = FindTreeViewItem(tv, selectedChild);
                    if (treeViewItem != null)
                    {
                        // Look up the visual tree.
                        TreeViewItem parentTreeViewItem = FindParentTreeViewItem(treeViewItem);
                        if (parentTreeViewItem != null)
                        {
                            // Indices come from the item containers, which match the Nodes order
                            // because the TreeView is bound to Nodes. A negative or out-of-range
                            // parent index publishes a null parent.
                            int parentNodeIndex = tv.ItemContainerGenerator.IndexFromContainer(parentTreeViewItem);
                            int childNodeIndex = parentTreeViewItem.ItemContainerGenerator.IndexFromContainer(treeViewItem);

                            // Retrieve the parent node to grab the Width and Height values.
                            ParentNode parent = null;
                            if (parentNodeIndex >= 0 && parentNodeIndex < vm.Nodes.Count)
                            {
                                parent = vm.Nodes[parentNodeIndex];
                            }

                            NodeIndex nodeIndex = new NodeIndex(parentNodeIndex, childNodeIndex, fieldType, shape, parent, parent?.Children);
                            _eventAggregator.GetEvent<SelectedFieldSetInfo>().Publish(nodeIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search through generated containers only; items in collapsed,
        /// never-generated branches are not found.
        /// </summary>
        private TreeViewItem FindTreeViewItem(ItemsControl container, object item)
        {
            if (container == null)
                return null;

            // Check if the container directly contains the item
            TreeViewItem treeViewItem = container.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
            if (treeViewItem != null)
                return treeViewItem;

            // Recursively search through children
            foreach (var childItem in container.Items)
            {
                var childContainer = container.ItemContainerGenerator.ContainerFromItem(childItem) as ItemsControl;
                var foundItem = FindTreeViewItem(childContainer, item);
                if (foundItem != null)
                    return foundItem;
            }

            return null;
        }

        // Helper method: walks up the visual tree from a node to find its TreeViewItem ancestor.
        private TreeViewItem FindParentTreeViewItem(DependencyObject item)
        {
            // Step 1: Get the parent of item.
            DependencyObject parent = VisualTreeHelper.GetParent(item);

            // Step 2: Loop upward until we find a TreeViewItem or no parent.
            while (parent != null && !(parent is TreeViewItem))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as TreeViewItem;
        }

        private void Nodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Containers for a just-added field set do not exist yet, so selection is queued at
            // Loaded priority. If the container is still missing, UpdateLayout forces generation
            // and the lookup is retried once.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Delay selection until after generation.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Get the newly added index.
                    int newIndex = e.NewStartingIndex;
                    TreeViewItem treeViewItem = fieldSetTreeview.ItemContainerGenerator.ContainerFromIndex(newIndex) as TreeViewItem;
                    if (treeViewItem != null)
                    {
                        treeViewItem.IsExpanded = true;
                        treeViewItem.UpdateLayout();

                        // The child containers appear only after expansion and layout, so
                        // selecting the first child is queued once more.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (treeViewItem.HasItems)
                            {
                                TreeViewItem childItem = treeViewItem.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
                                if (childItem != null)
                                {
                                    childItem.IsSelected = true;
                                    SelectAndPublishFirstChild(childItem);
                                }
                            }
                        }), System.Windows.Threading.DispatcherPriority.Loaded);
                    }
                    else
                    {
                        fieldSetTreeview.UpdateLayout();
                        treeViewItem = fieldSetTreeview.ItemContainerGenerator.ContainerFromIndex(newIndex) as TreeViewItem;
                        if (treeViewItem != null)
                        {
                            treeViewItem.IsExpanded = true;
                            treeViewItem.UpdateLayout();

                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                if (treeViewItem.HasItems)
                                {
                                    TreeViewItem childItem = treeViewItem.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
                                    if (childItem != null)
                                    {
                                        childItem.IsSelected = true;
                                        SelectAndPublishFirstChild(childItem);
                                    }
                                }
                            }), System.Windows.Threading.DispatcherPriority.Loaded);
                        }
                    }
                }), System.Windows.Threading.DispatcherPriority.Loaded);
            }

            // Any change to the field-set list, not only an add, enables full Apply and the Reset
            // button.
            _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((true, AntiCollisionScreenMode.FullApply));
            _viewModel.ResetIsEnabled = true;
        }

        private void EditableTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox textBox && textBox.DataContext is ParentNode node)
            {
                node.IsEditing = false;
            }
        }

        private void EditableTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (sender is TextBox textBox && textBox.DataContext is ParentNode node)
            {
                // Return and Escape both just leave edit mode; the name is already bound on every
                // keystroke, so Escape does not restore the old name.
                if (e.Key == Key.Return)
                {
                    node.IsEditing = false;
                    e.Handled = true;
                }
                else if (e.Key == Key.Escape)
                {
                    node.IsEditing = false;
                    e.Handled = true;
                }
            }
        }

        private void ComboBoxItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is ComboBoxItem menuItem))
                return;

            var combo = FindParentOfType<ComboBox>(menuItem);
            if (combo != null)
            {
                string action = menuItem.Tag?.ToString();
                var node = combo.DataContext as Node;

                switch (action)
                {
                    case "Copy":
                        HandleCopyAction(node);
                        break;
                    case "Paste":
                        HandlePasteAction(node);
                        break;
                    case "Clear":
                        HandleClearAction(node);
                        break;
                    default:
                        break;
                }
                // The drop-down is used as an action menu: closing it and resetting SelectedIndex
                // to -1 means the same action can be chosen again.
                combo.IsDropDownOpen = false;
                combo.SelectedIndex = -1;
                e.Handled = true;
            }
        }

        private T FindParentOfType<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = child;

            // First try visual tree
            while (parent != null)
            {
                // Check if we found the type we're looking for
                if (parent is T typedParent)
                    return typedParent;

                // Try visual tree parent first
                DependencyObject visualParent = null;
                // GetParent can throw for non-visual elements such as content elements, so
                // failures fall back to the logical parent.
                try
                {
                    visualParent = VisualTreeHelper.GetParent(parent);
                }
                catch
                {
                    // Ignore exceptions from VisualTreeHelper
                }

                // If visual parent is null, try the logical parent or templated parent
                if (visualParent == null)
                {
                    // A ComboBoxItem lives in a popup whose visual root has no visual parent.
                    // Moving through the logical or templated parent reaches the ComboBox that
                    // owns it.
                    if (parent is FrameworkElement element)
                    {
                        parent = element.Parent ?? element.TemplatedParent;
                    }
                    else
                    {
                        // We can't go further up the tree
                        break;
                    }
                }
                else
                {
                    parent = visualParent;
                }
            }

            return null;
        }

        /// <summary>
        /// Converts sensor points between field resolutions. Types 2 and 3 share one resolution, so
        /// copies between them, or between equal types, return the same list instance unchanged.
        /// Any pair not covered below also falls through unchanged.
        /// </summary>
        public static List<int> InterpolatePointsFromDifferentResolution(int fieldTypeCopied, int fieldTypePasted, List<int> values)
        {
            // Case 1: The fields are of the same type – return as is.
            if (fieldTypeCopied == fieldTypePasted ||
                (fieldTypeCopied == 2 && fieldTypePasted == 3) ||
                (fieldTypeCopied == 3 && fieldTypePasted == 2))
            {
                return values;
            }
            // Case 2: From a lower resolution (FieldType 1) to a higher resolution (FieldType 2/3)
            if (fieldTypeCopied == 1 && (fieldTypePasted == 2 || fieldTypePasted == 3))
            {
                List<int> newValues = new List<int>();
                // Loop through all but the last element.
                for (int i = 0; i < values.Count - 1; i++)
                {
                    int current = values[i];
                    int next = values[i + 1];
                    int average = (current + next) / 2;
                    newValues.Add(current);  // original value
                    newValues.Add(average);  // interpolated value
                }
                // Append the final value at its own position.
                newValues.Add(values[values.Count - 1]);
                return newValues;
            }
            // Case 3: From a higher resolution (FieldType 2/3) to a lower resolution (FieldType 1)
            if ((fieldTypeCopied == 2 || fieldTypeCopied == 3) && fieldTypePasted == 1)
            {
                List<int> newValues = new List<int>();
                // Process pairs of values.
                for (int i = 0; i < values.Count - 1; i += 2)
                {
                    int average = (values[i] + values[i + 1]) / 2;
                    newValues.Add(average);
                }
                newValues.Add(values[values.Count - 1]);
                return newValues;
            }
            // Default fallback: return the original list.
            return values;
        }

        private void HandleCopyAction(Node node)
        {
            // Handle copy action for the node
            if (node is ParentNode parentNode)
            {
                //Copy operation for parent is only allowed if atleast one of the childnode has shape.
                if (parentNode != null && !parentNode.Children.Any(x => x.Shape != null))
                    return; // Only copy if node has a shape
                // Copying a field set clears any single-field clipboard. The parent is kept by
                // reference, so pasting uses the source children's state at paste time, not at
                // copy time.
                _copiedShape = null;
                _copiedPoints = null;
                _copiedParentNode = parentNode;
            }
            else if (node is ChildNode childNode)
            {
                if (childNode == null || childNode.Shape == null)
                    return; // Only copy if node has a shape

                // Store the shape in a temporary clipboard-like storage
                _copiedShape = childNode.Shape;
                _copiedPoints = childNode.SensorPoints;
                _copiedFieldType = childNode.FieldType;
                _copiedParentNode = null;
            }

            // Provide some feedback to the user
            System.Console.WriteLine($"Shape copied from node: {node.Name}");
        }

        private void HandlePasteAction(Node node)
        {
            if (node == null)
                return;

            if (node is ParentNode parentNode)
            {
                // If nothing copied yet or nothing to paste, return.
                if (parentNode == null || _copiedParentNode == null)
                    return;

                // If the target already has a shape, check with the user before replacing
                if (parentNode.Children.Any(x => x.Shape != null))
                {
                    // A paste over a field set that has any shape asks once for the whole set;
                    // Cancel leaves every child unchanged.
                    var result = MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.POPUP_REPLACE_CURRENT_SHAPE, MessagePopupButtonTypes.OkCancel, MessagePopupTypes.Warning);
                    if (result == MessagePopupResultTypes.Cancel)
                    {
                        Console.WriteLine("Paste operation cancelled by user.");
                        return;
                    }
                }

                // Children are matched by position, so the copied field set must have at least as
                // many children as the target. Source children without a shape leave the matching
                // target child untouched.
                for (int i = 0; i < parentNode.Children.Count; i++)
                {
                    var tempChild = parentNode.Children[i];

                    if (tempChild != null && _copiedParentNode.Children[i].Shape != null)
                    {
                        // Each child is cloned into the single-field clipboard and pasted through
                        // HandlePasteActionChild. The clipboard is then emptied, so a following
                        // single-field paste finds nothing.
                        _copiedPoints = new List<int>(_copiedParentNode.Children[i].SensorPoints);
                        _copiedShape = _copiedParentNode.Children[i].Shape.Clone();
                        _copiedFieldType = _copiedParentNode.Children[i].FieldType;
                        HandlePasteActionChild(tempChild);
                    }
                }
                _copiedPoints = null;
                _copiedShape = null;
            }
            else if (node is ChildNode childNode)
            {
                // If nothing copied yet or nothing to paste, return.
                if (childNode == null || _copiedShape == null)
                    return;

                // If the target already has a shape, check with the user before replacing
                if (childNode.Shape != null)
                {
                    var result = MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.POPUP_REPLACE_CURRENT_SHAPE, MessagePopupButtonTypes.OkCancel, MessagePopupTypes.Warning);
                    if (result == MessagePopupResultTypes.Cancel)
                    {
                        Console.WriteLine("Paste operation cancelled by user.");
                        return;
                    }
                }
                HandlePasteActionChild(childNode);
            }
        }

        private void HandleClearAction(Node node)
        {
            // Handle clear action for the node (e.g., clear shape)
            if (node is ParentNode parentNode)
            {
                //Clear operation for parent is only allowed if atleast one of the childnode has shape.
                if (parentNode != null && !parentNode.Children.Any(x => x.Shape != null))
                    return; // Only clear if node has a shape

                // Each child clear publishes its own selection and clear events.
                foreach (var child in parentNode.Children)
                {
                    HandleClearActionChild(child);
                }
            }
            else if (node is ChildNode childNode)
            {
                HandleClearActionChild(childNode);
            }

            // Enables full Apply even when only one field was cleared.
            _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((true, AntiCollisionScreenMode.FullApply));
        }

        private void HandleClearActionChild(ChildNode node)
        {
            if (node == null)
                return;
            // Clearing resets the points to all zeros at the node's resolution: 689 for field type
            // 1, and 1377 for all other types.
            node.Shape = null;
            if (node.FieldType == 1)
            {
                node.SensorPoints = new List<int>(new int[689]);
            }
            else
            {
                node.SensorPoints = new List<int>(new int[1377]);
            }

            var viewModel = this.DataContext as ViewModels.AnticollisionDeviceConfigurationViewModel;
            if (viewModel != null)
            {
                int nodesIndex = -1;
                int childIndex = -1;
                int fieldType = -1;
                PathGeometry shape = null;
                List<int> copiedpoints = null;
                ParentNode copiedParentNode = null;

                // Finds the currently selected child, which is not necessarily the cleared node.
                // Here nodesIndex holds the child index and childIndex holds the parent index, so
                // NodeIndex receives (parent, child) in the same order as elsewhere.
                for (int i = 0; i < viewModel.Nodes.Count; i++)
                {
                    copiedParentNode = viewModel.Nodes[i];

                    for (int j = 0; j < copiedParentNode.Children.Count; j++)
                    {
                        if (copiedParentNode.Children[j].IsSelected)
                        {
                            nodesIndex = j;
                            fieldType = copiedParentNode.Children[j].FieldType;
                            shape = copiedParentNode.Children[j].Shape;
                            copiedpoints = copiedParentNode.Children[j].SensorPoints;
                            childIndex = i;
                            break;
                        }
                    }
                    if (childIndex != -1)
                        break;
                }

                // If no child is selected, both indices are -1 and copiedParentNode is the last
                // field set. The lookup assumes Nodes is not empty.
                NodeIndex nodeIndex1 = new(childIndex, nodesIndex, fieldType, shape, copiedParentNode, copiedParentNode.Children, copiedpoints);
                _eventAggregator.GetEvent<SelectedFieldSetInfo>().Publish(nodeIndex1);

                viewModel.EnsureFieldTypesSelected();
                viewModel.RefreshAllPathCollections();
                _eventAggregator.GetEvent<ClearFieldSetRequestedEvent>().Publish();
            }
        }

        private void HandlePasteActionChild(ChildNode node)
        {
            if (node == null || _copiedShape == null)
                return; // No shape to paste
            // Full Apply is enabled before the paste is applied. An empty clipboard returns before
            // this line.
            _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((true, AntiCollisionScreenMode.FullApply));
            // Paste a copy of the stored shape
            node.Shape = _copiedShape.Clone();
            // A copy of the source points is interpolated, so the target never shares a list
            // instance with the source node.
            node.SensorPoints = InterpolatePointsFromDifferentResolution(_copiedFieldType, node.FieldType, new List<int>(_copiedPoints));

            var viewModel = this.DataContext as ViewModels.AnticollisionDeviceConfigurationViewModel;
            if(viewModel != null)
            {
                int nodesIndex = -1;
                int childIndex = -1;
                ParentNode copiedParentNode = null;

                for (int i = 0; i < viewModel.Nodes.Count; i++)
                {
                    var tempParent = viewModel.Nodes[i];
                    for (int j = 0; j < tempParent.Children.Count; j++)
                    {
                        if (tempParent.Children[j] == node)
                        {
                            nodesIndex = i;
                            childIndex = j;
                            copiedParentNode = tempParent;
                            break;
                        }
                    }
                    if (nodesIndex != -1)
                        break;
                }

                var fieldType = node.FieldType;

                // The node is found by reference. If it is not in Nodes, both indices stay -1 and
                // the parent and children are null.
                NodeIndex nodeIndex = new(nodesIndex, childIndex, fieldType, node.Shape, copiedParentNode, copiedParentNode?.Children, node.SensorPoints);
                _eventAggregator.GetEvent<SelectedFieldSetInfo>().Publish(nodeIndex);

                viewModel.EnsureFieldTypesSelected();
            }

            // Provide some feedback to the user
            System.Console.WriteLine($"Shape pasted to node: {node.Name}");
            _viewModel.RefreshAllPathCollections();
        }

        private void SelectAndPublishFirstChild(TreeViewItem childItem)
        {
            // Ensure the data context is a ChildNode.
            if (!(childItem.DataContext is ChildNode childNode))
                return;

            //Select the node
            childItem.IsSelected = true;

            // Retrieve parent and index details from the ChildNode.
            if (childItem.DataContext is ChildNode nodeInfo)
            {
                var fieldType = nodeInfo.FieldType;
                PathGeometry shape = nodeInfo.Shape;
                List<int> sensorPoints = nodeInfo.SensorPoints;

                var vm = this.DataContext as ViewModels.AnticollisionDeviceConfigurationViewModel;
                if (vm == null)
                    return;

                // Find the TreeViewItem and parent indexes
                TreeViewItem treeViewItem = FindParentTreeViewItem(childItem);
                if (treeViewItem != null)
                {
                    // Any invalid index returns without publishing, so subscribers never receive
                    // an index outside Nodes.
                    int parentNodeIndex = fieldSetTreeview.ItemContainerGenerator.IndexFromContainer(treeViewItem);
                    int childNodeIndex = treeViewItem.ItemContainerGenerator.IndexFromContainer(childItem);

                    // Retrieve the parent node to grab the Width and Height values.
                    if (parentNodeIndex < 0 || parentNodeIndex >= vm.Nodes.Count)
                        return;

                    if (childNodeIndex < 0)
                        return;


                    var parentNode = vm.Nodes[parentNodeIndex];
                    if (parentNode == null || parentNode.Children == null || childNodeIndex >= parentNode.Children.Count)
                        return;

                    NodeIndex nodeIndex = new(parentNodeIndex, childNodeIndex, fieldType, shape, parentNode, parentNode.Children, sensorPoints);
                    _eventAggregator.GetEvent<SelectedFieldSetInfo>().Publish(nodeIndex);
                }
            }
        }

        private void EyeVisibilityToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            if (_ignoreEvents)
                return;

            // Deferred to the dispatcher so the TwoWay binding has already written IsVisible to
            // the node before visibility is recomputed and published.
            this.Dispatcher.BeginInvoke(new Action(() => HandleShapeVisibilityToggle(sender, true)));
        }

        private void EyeVisibilityToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_ignoreEvents)
                return;

            this.Dispatcher.BeginInvoke(new Action(() => HandleShapeVisibilityToggle(sender, false)));
        }

        private void HandleShapeVisibilityToggle(object sender, bool isVisible)
        {
            if (!(sender is ToggleButton toggleButton))
                return;

            // Get the DataContext - it should be a ChildNode or ParentNode
            ChildNode childNode = FindChildNodeFromToggleButton(toggleButton);
            ParentNode parentNode = FindParentNodeFromToggleButton(toggleButton);

            _eventAggregator.GetEvent<EyeFieldSetVisibilityEvent>().Publish((childNode, parentNode, isVisible));
        }

        private void HandleShapeVisibility(ChildNode childNode, ParentNode parentNode, bool isVisible)
        {
            if (childNode != null)
            {
                var (nodeIndex, childIndex) = FindNodeIndices(childNode, out var parentNode2);
                if (nodeIndex == -1)
                    return; // Shape not found in any node

                ToggleHideNode(childNode, isVisible);

                // Reads the parentNode argument, not parentNode2 from the lookup. The parent stays
                // visible while any child is visible, and is hidden only when every child is
                // hidden.
                var checkedChildrenCount = parentNode.Children.Where(x => x.IsVisible).Count();

                if (checkedChildrenCount > 0)
                {
                    ToggleHideNode(parentNode, true);
                }
                else
                {
                    var unCheckedChildernCount = parentNode.Children.Where(x => !x.IsVisible).Count();
                    if (unCheckedChildernCount == parentNode.Children.Count)
                    {
                        ToggleHideNode(parentNode, false);
                    }
                }

                // Publishes the whole _nodes tree so subscribers redraw every shape's visibility,
                // not just the toggled one.
                var shapeVisibilityInfo = new ShapeVisibilityInfo(_nodes);
                _eventAggregator.GetEvent<ShapeVisibilityEvent>().Publish(shapeVisibilityInfo);
            }
            else if (parentNode != null)
            {
                {
                    var index = FindParentNodeIndex(parentNode);
                    if (index == -1)
                        return; // Shape not found in any node

                    // Toggling a parent applies the same visibility to all of its children.
                    foreach (var child in parentNode.Children)
                    {
                        ToggleHideNode(child, isVisible);
                    }

                    var shapeVisibilityInfo = new ShapeVisibilityInfo(_nodes);
                    _eventAggregator.GetEvent<ShapeVisibilityEvent>().Publish(shapeVisibilityInfo);
                }
            }
        }

        private void ToggleHideNode(Node toToggle, bool isVisible)
        {
            // Setting IsVisible goes back through the TwoWay IsChecked binding and raises
            // Checked/Unchecked synchronously. The flag makes those handlers return, so a
            // programmatic toggle is not handled again as a user click.
            _ignoreEvents = true;
            toToggle.IsVisible = isVisible;
            _ignoreEvents = false;
        }

        private ChildNode FindChildNodeFromToggleButton(ToggleButton toggleButton)
        {
            // Try to find the DataContext by walking up the visual tree
            DependencyObject parent = toggleButton;
            while (parent != null)
            {
                if (parent is FrameworkElement element)
                {
                    if (element.DataContext is ChildNode childNode)
                    {
                        return childNode;
                    }
                }
                parent = VisualTreeHelper.GetParent(parent);
            }
            return null;
        }

        private ParentNode FindParentNodeFromToggleButton(ToggleButton toggleButton)
        {
            // Try to find the DataContext by walking up the visual tree
            DependencyObject parent = toggleButton;
            while (parent != null)
            {
                if (parent is FrameworkElement element)
                {
                    if (element.DataContext is ParentNode parentNode)
                    {
                        return parentNode;
                    }
                }
                parent = VisualTreeHelper.GetParent(parent);
            }
            return null;
        }

        private int FindParentNodeIndex(ParentNode targetParent)
        {
            var viewModel = this.DataContext as ViewModels.AnticollisionDeviceConfigurationViewModel;
            if (viewModel?.Nodes == null)
                return -1;

            for (int parentIndex = 0; parentIndex < viewModel.Nodes.Count; parentIndex++)
            {
                var parentNode = viewModel.Nodes[parentIndex];

                if (parentNode == targetParent)
                {
                    return parentIndex;
                }
            }

            return -1;
        }

        private (int nodeIndex, int childIndex) FindNodeIndices(ChildNode targetChild, out ParentNode parentNode)
        {
            parentNode = null;
            var viewModel = this.DataContext as ViewModels.AnticollisionDeviceConfigurationViewModel;
            if (viewModel?.Nodes == null)
                return (-1, -1);

            for (int parentIndex = 0; parentIndex < viewModel.Nodes.Count; parentIndex++)
            {
                parentNode = viewModel.Nodes[parentIndex];

                for (int childIndex = 0; childIndex < parentNode.Children.Count; childIndex++)
                {
                    if (parentNode.Children[childIndex] == targetChild)
                    {
                        return (parentIndex, childIndex);
                    }
                }
            }

            return (-1, -1);
        }

        private void FieldComboContainer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The sender is the Border that hosts the ComboBox.
            Border border = sender as Border;
            if (border == null)
                return;

            // Search within this parent for the ComboBox with x:Name="fieldTypeCombo".
            ComboBox comboBox = FindChild<ComboBox>(border, "fieldTypeCombo");
            // The child template names its combo fieldTypeCombo and the field-set template names
            // it fieldTypeComboParent, so both names are tried. A click while the drop-down is
            // open is left unhandled.
            if (comboBox != null && !comboBox.IsDropDownOpen)
            {
                comboBox.IsDropDownOpen = true;
                e.Handled = true;
            }
            else
            {
                comboBox = FindChild<ComboBox>(border, "fieldTypeComboParent");
                if (comboBox != null && !comboBox.IsDropDownOpen)
                {
                    comboBox.IsDropDownOpen = true;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree, matching both type and x:Name. It returns null if
        /// the template is not applied yet.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            if (parent == null)
                return null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T res && child is FrameworkElement fe && fe.Name == childName)
                    return res;

                var childResult = FindChild<T>(child, childName);
                if (childResult != null)
                    return childResult;
            }
            return null;
        }

        // Mouse enter event for parent node
        private void ParentNode_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering a field set highlights it together with all of its fields.
            if (sender is FrameworkElement element && element.DataContext is ParentNode parentNode)
            {
                HighlightParentAndChildren(parentNode, true);
            }
        }

        // Mouse leave event for parent node
        private void ParentNode_MouseLeave(object sender, MouseEventArgs e)
        {
            if (sender is FrameworkElement element && element.DataContext is ParentNode parentNode)
            {
                HighlightParentAndChildren(parentNode, false);
            }
        }

        // Highlight or unhighlight the parent and its children
        private void HighlightParentAndChildren(ParentNode parent, bool highlight)
        {
            parent.IsHighlighted = highlight;

            // Update the status of the children
            foreach (var child in parent.Children)
            {
                child.IsHighlighted = highlight;
            }
        }

        // Mouse enter event for child node
        private void ChildNode_MouseEnter(object sender, MouseEventArgs e)
        {
            if (sender is FrameworkElement element && element.DataContext is ChildNode childNode)
            {
                childNode.IsHighlighted = true;
            }
        }

        // Mouse leave event for child node
        private void ChildNode_MouseLeave(object sender, MouseEventArgs e)
        {
            if (sender is FrameworkElement element && element.DataContext is ChildNode childNode)
            {
                childNode.IsHighlighted = false;
            }
        }

        private void fieldSetTreeview_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Starts above the TreeView, so this finds the outer ScrollViewer, not the TreeView's
            // own. The wheel is forwarded so the outer view scrolls; one notch (Delta 120) moves
            // 120 pixels.
            var scrollViewer = FindParent<ScrollViewer>((DependencyObject)sender);
            if (scrollViewer != null)
            {
                // Scroll the outer viewer by the wheel delta
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
                e.Handled = true;
            }
        }

        private T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(child);
            if (parent == null)
                return null;
            if (parent is T t)
                return t;
            return FindParent<T>(parent);
        }

        private void TreeviewLoading(bool isLoading)
        {
            if (_viewModel?.Nodes != null)
            {
                if (isLoading)
                {
                    // While the tree is being loaded, Nodes_CollectionChanged is detached, so bulk
                    // adds do not each auto-select a child, enable Apply or enable Reset. It is
                    // reattached when loading ends.
                    _viewModel.Nodes.CollectionChanged -= Nodes_CollectionChanged;
                }
                else
                {
                    _viewModel.Nodes.CollectionChanged += Nodes_CollectionChanged;
                }
            }
        }
    }
}
