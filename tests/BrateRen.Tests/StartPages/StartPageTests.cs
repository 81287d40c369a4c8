/*
 * Tests of the two start pages' view models: a choice reaches the product page (023) as the mode
 * its commands test, before the full-content region shows that page; connecting a sensor goes
 * through the configuration page, whose "New sensor" is the mode in which the tiles open the
 * connect wizards, and whose Back leads to the start page. The product page and the panels (WPF)
 * do not load under Mono.
 */
using System;
using System.Collections.Generic;
using GallaVik.Enum;
using PelroVo;
using Prism.Events;
using Prism.Regions;
using ProductConfiguration.ViewModels;
using ProductConnection.ViewModels;
using Xunit;

namespace BrateRen.Tests.StartPages
{
    public class StartPageTests
    {
        private class RecordingRegionManager : IRegionManager
        {
            public List<string> Log { get; set; }
            public IRegionCollection Regions => throw new NotSupportedException();
            public IRegionManager RegisterViewWithRegion(string regionName, Type viewType) => throw new NotSupportedException();
            public void RequestNavigate(string regionName, string source) => Log.Add(regionName + " -> " + source);
        }

        private static List<string> Choose(Func<IEventAggregator, IRegionManager, Prism.Commands.DelegateCommand<object>> page, ProductConnectionTypeEnum choice)
        {
            var log = new List<string>();
            var eventAggregator = new EventAggregator();
            eventAggregator.GetEvent<ProductConnectionEvent>().Subscribe(mode => log.Add(mode.ToString()));
            page(eventAggregator, new RecordingRegionManager { Log = log }).Execute(choice);
            return log;
        }

        [Fact]
        public void ConnectingASensorShowsTheConfigurationPageWhoseNewSensorOpensTheWizards()
        {
            var log = Choose((ea, rm) => new ProductConnectionViewModel(ea, rm).ProductConnectionTypeCommand, ProductConnectionTypeEnum.ConnectSensor);

            Assert.Equal(new[] { "FullContentMainViewRegion -> ProductConfigurationView" }, log);
        }

        [Fact]
        public void StartingANewProjectPutsTheProductPageInNewProjectModeThenShowsIt()
        {
            var log = Choose((ea, rm) => new ProductConnectionViewModel(ea, rm).ProductConnectionTypeCommand, ProductConnectionTypeEnum.NewProject);

            Assert.Equal(new[] { ProductConnectionTypeEnum.NewProject.ToString(), "FullContentMainViewRegion -> NewProductSelectionView" }, log);
        }

        [Fact]
        public void ANewSensorPutsTheProductPageInConfigurationModeThenShowsIt()
        {
            var log = Choose((ea, rm) => new ProductConfigurationViewModel(ea, rm).ProductConnectionTypeCommand, ProductConnectionTypeEnum.Configuration);

            Assert.Equal(new[] { ProductConnectionTypeEnum.Configuration.ToString(), "FullContentMainViewRegion -> NewProductSelectionView" }, log);
        }

        [Fact]
        public void TheConfigurationPagesBackShowsTheStartPage()
        {
            var log = new List<string>();
            new ProductConfigurationViewModel(new EventAggregator(), new RecordingRegionManager { Log = log }).BackCommand.Execute();

            Assert.Equal(new[] { "FullContentMainViewRegion -> ProductConnectionView" }, log);
        }
    }
}
