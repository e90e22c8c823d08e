using GALDALOR.ShipRules.Common;
