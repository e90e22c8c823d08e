-- The fixed rows: node types (TreeNodeType), calculation states (CalculationStatus) and the Misc settings read by Utility.
INSERT OR IGNORE INTO NodeType (OID, Type) VALUES (1, 'Scope'), (2, 'MachineryFunction'), (3, 'Component'), (4, 'Unknown'), (5, 'Calculation');
INSERT OR IGNORE INTO CalculationType (CalculationTypeID, TypeName) VALUES (1, 'Draft'), (2, 'Commented'), (3, 'NotApplicable'), (4, 'NotOK'), (5, 'OK');
INSERT OR IGNORE INTO Misc (Key, Value) VALUES ('DatabaseVersion', '1'), ('Manufacturer', ''), ('MaxDrawingSize', '10'), ('MaxAttachmentSize', '10'), ('DenyWarn', '0');
