/*
 * Wraps a SpreadPosition for data binding. Every property getter reads the live value from the
 * wrapped position. Every setter only refreshes a private cached copy and raises PropertyChanged
 * when that copy differs from the position. UpdatePrices and UpdateView both run this refresh over
 * all ten properties, so after the position changes one of them must be called before bound views
 * are told. Order and flatten requests are not carried out here; they are raised as events that
 * carry the wrapped position.
 */
using System;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Models.MarketInterfaces;


namespace ValreNex.OptionNavigator.Views.MarketControls.ViewModels
{
    public class SpreadPositionViewModel : ViewModelBase
    {
        /// <summary>
        /// The cached copies start at their default values (0, null, or the enum's default). The
        /// first refresh therefore raises PropertyChanged for each property whose position value
        /// differs from that default.
        /// </summary>
        decimal _ask;

        decimal _bid;

        decimal _costBasis;

        Direction _direction;

        EquitySide _equityPosition;

        decimal _last;

        int _quantity;

        SpreadPosition _spreadPosition;

        string _symbol;

        decimal _closedEquity;

        decimal _openEquity;


        decimal _totalEquity;

        /// <summary>
        /// Nothing is refreshed here, so the cached fields keep their defaults until UpdatePrices
        /// or UpdateView runs.
        /// </summary>
        public SpreadPositionViewModel(SpreadPosition position)
        {
            _spreadPosition = position;
        }

        /// <summary>
        /// Raised by CreateOrder, with this view model as the sender.
        /// </summary>
        public event SingleEventArgHandler<SpreadPosition> CreateOrderRequest;

        public event SingleEventArgHandler<SpreadPosition> FlattenSpreadPositionRequest;
        public decimal Ask
        {
            get { return _spreadPosition.Ask; }

            // The assigned value is ignored; the setter only compares the cached copy with the
            // position's Ask. With Ask at 1.25 and a cached 0, Ask is raised once, and a second
            // refresh with Ask still at 1.25 raises nothing.
            set
            {
                if (_ask != _spreadPosition.Ask)
                {
                    _ask = _spreadPosition.Ask;
                    OnPropertyChanged("Ask");
                }
            }
        }

        public decimal Bid
        {
            get { return _spreadPosition.Bid; }

            set
            {
                if (_bid != _spreadPosition.Bid)
                {
                    _bid = _spreadPosition.Bid;
                    OnPropertyChanged("Bid");
                }
            }
        }

        public decimal CostBasis
        {
            get { return _spreadPosition.CostBasis; }

            set
            {
                if (_costBasis != _spreadPosition.CostBasis)
                {
                    _costBasis = _spreadPosition.CostBasis;
                    OnPropertyChanged("CostBasis");
                }
            }
        }

        public Direction Direction
        {
            get { return _spreadPosition.Direction; }

            set
            {
                if (_direction != _spreadPosition.Direction)
                {
                    _direction = _spreadPosition.Direction;
                    OnPropertyChanged("Direction");
                }
            }
        }

        public decimal Last
        {
            get { return _spreadPosition.Last; }

            set
            {
                if (_last != _spreadPosition.Last)
                {
                    _last = _spreadPosition.Last;
                    OnPropertyChanged("Last");
                }
            }
        }

        public int Quantity
        {
            get { return _spreadPosition.Quantity; }

            // Follows the same pattern as Ask, comparing integer quantities.
            set
            {
                if (_quantity != _spreadPosition.Quantity)
                {
                    _quantity = _spreadPosition.Quantity;
                    OnPropertyChanged("Quantity");
                }
            }
        }

        /// <summary>
        /// The spread position being wrapped.
        /// </summary>
        public SpreadPosition SpreadPosition
        {
            get { return _spreadPosition; }
        }

        public string Symbol
        {
            get { return _spreadPosition.Symbol; }

            set
            {
                // Strings compare by value, so a null cached symbol against a non-null position
                // symbol raises Symbol.
                if (_symbol != _spreadPosition.Symbol)
                {
                    _symbol = _spreadPosition.Symbol;
                    OnPropertyChanged("Symbol");
                }
            }
        }


        public decimal ClosedEquity
        {
            get { return _spreadPosition.ClosedEquity; }

            set
            {
                if (_closedEquity != _spreadPosition.ClosedEquity)
                {
                    _closedEquity = _spreadPosition.ClosedEquity;
                    OnPropertyChanged("ClosedEquity");
                }
            }
        }

        public decimal OpenEquity
        {
            get { return _spreadPosition.OpenEquity; }
            set
            {
                if (_openEquity != _spreadPosition.OpenEquity)
                {
                    _openEquity = _spreadPosition.OpenEquity;
                    OnPropertyChanged("OpenEquity");
                }
            }
        }

        public decimal TotalEquity
        {
            // TotalEquity is read from the position, not added up here from ClosedEquity and
            // OpenEquity.
            get { return _spreadPosition.TotalEquity; }
            set
            {
                if (_totalEquity != _spreadPosition.TotalEquity)
                {
                    _totalEquity = _spreadPosition.TotalEquity;
                    OnPropertyChanged("TotalEquity");
                }
            }
        }
        /// <summary>
        /// Forwards the fill to the position. No property is raised until a refresh is called.
        /// </summary>
        public void AddFill(FillNew fill)
        {
            _spreadPosition.AddFill(fill, true);
        }

        public void CreateOrder()
        {
            FireEvent.FireSingleEventArg(CreateOrderRequest, this, SpreadPosition);
        }

        /// <summary>
        /// Returns the position's result and passes its expiration date back through expDate.
        /// </summary>
        public bool Expiration(out DateTime expDate)
        {
            return (SpreadPosition.Expiration(out expDate));
        }

        /// <summary>
        /// Raised in the same way as CreateOrder; the handler receives the wrapped position.
        /// </summary>
        public void FlattenSpreadPosition()
        {
            FireEvent.FireSingleEventArg(FlattenSpreadPositionRequest, this, SpreadPosition);
        }

        /// <summary>
        /// Assigns each property its position value only to run the setters' change checks; the
        /// assigned value itself is never stored.
        /// </summary>
        public void UpdatePrices()
        {
            Ask = _spreadPosition.Ask;
            Bid = _spreadPosition.Bid;
            CostBasis = _spreadPosition.CostBasis;
            Direction = _spreadPosition.Direction;
            Last = _spreadPosition.Last;
            Quantity = _spreadPosition.Quantity;
            Symbol = _spreadPosition.Symbol;

            ClosedEquity = _spreadPosition.ClosedEquity;
            OpenEquity = _spreadPosition.OpenEquity;
            TotalEquity = _spreadPosition.TotalEquity;
        }

        /// <summary>
        /// Runs the same refresh as UpdatePrices, property for property.
        /// </summary>
        public void UpdateView()
        {
            Ask = _spreadPosition.Ask;
            Bid = _spreadPosition.Bid;
            CostBasis = _spreadPosition.CostBasis;
            Direction = _spreadPosition.Direction;
            Last = _spreadPosition.Last;
            Quantity = _spreadPosition.Quantity;
            Symbol = _spreadPosition.Symbol;

            ClosedEquity = _spreadPosition.ClosedEquity;
            OpenEquity = _spreadPosition.OpenEquity;
            TotalEquity = _spreadPosition.TotalEquity;
        }
    }
}
