/*
 * Records which employee manages each employee and each asset, one row per managed item, keyed by
 * that item and holding the manager's employee id. EmployeeManager and the three AssetManager
 * kinds name a table, a key on the managed item and the Manager.EmployeeID column. Their
 * availability checks load a fresh instance with only the key set and treat no data found as
 * available. Adds go through AddTransaction. ManagedCollection narrows a collection to one manager
 * by passing that manager's id to SetParent.
 */
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.ResourcesManager
{
	#region Interfaces

	/// <summary>
	/// An employee that a manager manages.
	/// </summary>
	public interface IEmployeeManager : IComponent
	{
		IEmployee Manager { get; }
		IEmployee Employee { get; }
		IEmployee CurrentManager { get; }
		bool IsEmployeeAvailable();
		Result AddEmployeeManager();
	}

	/// <summary>
	/// An asset that a manager manages.
	/// </summary>
	public interface IAssetManager : IComponent
	{
		IEmployee Manager { get; }
		Asset Asset { get; }
	}

	/// <summary>
	/// Each asset kind adds only an availability check and an add under its own name; Manager and
	/// Asset come from IAssetManager.
	/// </summary>
	public interface IVehicleManager : IAssetManager
	{
		bool IsVehicleAvailable();
		Result AddVehicleManager();
	}

	public interface IPlantEquipmentManager : IAssetManager
	{
		bool IsPlantEquipmentAvailable();
		Result AddPlantEquipmentManager();
	}

	public interface IFleetEquipmentManager : IAssetManager
	{
		bool IsFleetEquipmentAvailable();
		Result AddFleetEquipmentManager();
	}

	/// <summary>
	/// What one manager manages.
	/// </summary>
	public interface IManagedCollection : IComponentCollection
	{
		/// <summary>
		/// A plain employee id, unlike the IEmployee Manager on the items.
		/// </summary>
		string Manager { get; set; }
	}

	public interface IEmployeeManagerCollection : IManagedCollection { }
	public interface IVehicleManagerCollection : IManagedCollection { }
	public interface IPlantEquipmentManagerCollection : IManagedCollection { }
	public interface IFleetEquipmentManagerCollection : IManagedCollection { }

	#endregion

	#region Employees

	/// <summary>
	/// An employee that a manager manages; an employee has one manager.
	/// </summary>
	public class EmployeeManager : Component, IEmployeeManager
	{
		protected override string Table => "EmployeeManager";
		/// <summary>
		/// Keyed by the managed employee, not by the manager, so the table has one row per
		/// employee, as the summary's one-manager rule needs.
		/// </summary>
		protected override string[] Keys => new[] { "Employee.EmployeeID" };
		protected override string[] Columns => new[] { "Manager.EmployeeID" };

		public IEmployee Manager { get; } = new Employee();
		public IEmployee Employee { get; } = new Employee();
		public IEmployee CurrentManager { get; } = new Employee();

		/// <summary>
		/// Whether no manager, the current one included, manages the employee yet.
		/// </summary>
		public bool IsEmployeeAvailable()
		{
			// A fresh instance is used so that loading it leaves this object's own Manager and
			// Employee untouched.
			EmployeeManager oManaged = new EmployeeManager();
			// Only the key is copied, because the lookup goes by Employee.EmployeeID alone and
			// ignores which manager this object names.
			oManaged.Employee.EmployeeID = Employee.EmployeeID;
			return oManaged.LoadByKey().IsNoDataFound;
		}

		public Result AddEmployeeManager() => AddTransaction();

		/// <summary>
		/// Once the link row is loaded, the managed employee is filled from its own key as well.
		/// </summary>
		protected override void OnLoaded() => Employee.LoadByKey();
	}

	#endregion

	#region Assets

	/// <summary>
	/// An asset that a manager manages; an asset has one manager.
	/// </summary>
	public abstract class AssetManager : Component, IAssetManager
	{
		/// <summary>
		/// No Table here: each subclass supplies one, so the three kinds share this key and column
		/// layout but keep separate tables.
		/// </summary>
		protected override string[] Keys => new[] { "Asset.AssetKey" };
		protected override string[] Columns => new[] { "Manager.EmployeeID" };

		public IEmployee Manager { get; } = new Employee();
		public Asset Asset { get; } = new Asset();

		/// <summary>
		/// Whether no manager manages the asset yet.
		/// </summary>
		protected bool IsAvailable()
		{
			// Creates the same concrete subclass, such as a VehicleManager, so that the lookup
			// reads that subclass's table. AssetManager itself is abstract and cannot be created.
			// This relies on each subclass having a parameterless constructor.
			AssetManager oManaged = (AssetManager)System.Activator.CreateInstance(GetType());
			oManaged.Asset.AssetKey = Asset.AssetKey;
			return oManaged.LoadByKey().IsNoDataFound;
		}

		/// <summary>
		/// Fills the managed asset from its AssetKey after the link row is loaded.
		/// </summary>
		protected override void OnLoaded() => Asset.LoadByKey();
	}

	public class VehicleManager : AssetManager, IVehicleManager
	{
		protected override string Table => "VehicleManager";

		public bool IsVehicleAvailable() => IsAvailable();
		public Result AddVehicleManager() => AddTransaction();
	}

	public class PlantEquipmentManager : AssetManager, IPlantEquipmentManager
	{
		protected override string Table => "PlantEquipmentManager";

		public bool IsPlantEquipmentAvailable() => IsAvailable();
		public Result AddPlantEquipmentManager() => AddTransaction();
	}

	public class FleetEquipmentManager : AssetManager, IFleetEquipmentManager
	{
		protected override string Table => "FleetEquipmentManager";

		public bool IsFleetEquipmentAvailable() => IsAvailable();
		public Result AddFleetEquipmentManager() => AddTransaction();
	}

	#endregion

	#region Collections

	/// <summary>
	/// What the manager whose id is set manages.
	/// </summary>
	public class ManagedCollection<TItem, TImpl> : ComponentCollection<TItem, TImpl>, IManagedCollection where TImpl : Component, TItem, new()
	{
		/// <summary>
		/// Starts empty until a manager id is set.
		/// </summary>
		private string m_sManager = "";

		public string Manager
		{
			get => m_sManager;
			// The assignment runs first, so the field holds the new id before it is passed to
			// SetParent as the parent key on the items' Manager.EmployeeID path.
			set => SetParent("Manager.EmployeeID", m_sManager = value);
		}
	}

	/// <summary>
	/// Each collection pairs an interface item type with the class that implements it, so callers
	/// see the items through the interface.
	/// </summary>
	public class EmployeeManagerCollection : ManagedCollection<IEmployeeManager, EmployeeManager>, IEmployeeManagerCollection { }
	public class VehicleManagerCollection : ManagedCollection<IVehicleManager, VehicleManager>, IVehicleManagerCollection { }
	public class PlantEquipmentManagerCollection : ManagedCollection<IPlantEquipmentManager, PlantEquipmentManager>, IPlantEquipmentManagerCollection { }
	public class FleetEquipmentManagerCollection : ManagedCollection<IFleetEquipmentManager, FleetEquipmentManager>, IFleetEquipmentManagerCollection { }

	#endregion
}
