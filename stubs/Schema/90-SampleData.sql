-- A small sample of the stand-ins: the asset register (asset types, assets, an asset group, capacities), the batch server,
-- finance periods, event maintenance, budget numbers, work orders, inspections and service requests.
INSERT INTO ASSETMANAGEMENT.ASSETTYPE VALUES
	(100, 'Roadway', 'Welririx.AssetManagement.Roadway.RoadwayAsset', true, 'ROADWAY'),
	(200, 'Building', 'Welririx.AssetManagement.Buildings.Building', true, 'BUILDINGS');

INSERT INTO ASSETMANAGEMENT.SERVICESTATUS VALUES ('INS', 'In service'), ('OUT', 'Out of service');

INSERT INTO ASSETMANAGEMENT.ASSET (ASSETKEY, ASSETID, DESCRIPTION, ASSETTYPE, EXPIREDATE, SERVICESTATUS) VALUES
	(1, 'RD-001', 'Main Road', 100, NULL, NULL),
	(2, 'RD-002', 'Old Bridge Road', 100, '2020-06-30', NULL),
	(3, 'BL-001', 'Town Hall', 200, NULL, 'INS'),
	(4, 'BL-002', 'Depot', 200, NULL, 'OUT');
SELECT setval('ASSETMANAGEMENT.ASSET_ASSETKEY_seq', 4);

INSERT INTO ASSETMANAGEMENT.ASSETGROUP (GROUPKEY, GROUPID, DESCRIPTION) VALUES (1, 'CIVIC', 'Civic buildings');
SELECT setval('ASSETMANAGEMENT.ASSETGROUP_GROUPKEY_seq', 1);
INSERT INTO ASSETMANAGEMENT.ASSETGROUPITEM (GROUPKEY, ASSETKEY) VALUES (1, 3), (1, 4);

INSERT INTO ASSETMANAGEMENT.CAPACITY VALUES ('FULL', 'Full capacity'), ('HALF', 'Half capacity');

-- The batch manager server of the host's settings (Welririx.BatchServer).
INSERT INTO CORE_BATCHPROCESSING.SERVER (NAME, PORT, PATH) VALUES ('LOCAL', '', '');

-- Fiscal years 2018-2030 (calendar years), each of twelve monthly accounting periods.
INSERT INTO RESOURCES.FISCALYEAR SELECT y, make_date(y, 1, 1), make_date(y, 12, 31) FROM generate_series(2018, 2030) y;
INSERT INTO RESOURCES.ACCPERIOD (FISCALYEAR, PERIOD, STARTDATE, ENDDATE)
	SELECT y, m, make_date(y, m, 1), (make_date(y, m, 1) + interval '1 month' - interval '1 day')::date
	FROM generate_series(2018, 2030) y, generate_series(1, 12) m;

-- Event maintenance: two budget-number formulas (debit, credit) and two revaluation formulas.
INSERT INTO CORE.EVENTHANDLER (OWNER, EVENTNAME, DISPNAME, CODE) VALUES
	('Welririx.AssetManagement.AssetValuation.AssetValuationJournalSetup', 'BudgetNumberFormula', 'Depreciation expense by book', '''6100-'' + BookID'),
	('Welririx.AssetManagement.AssetValuation.AssetValuationJournalSetup', 'BudgetNumberFormula', 'Accumulated depreciation by book', '''1900-'' + BookID'),
	('Welririx.AssetManagement.AssetValuation.AssetValuation', 'RevaluationFormula', 'Uplift 5%', 'WrittenDownValue * 1.05'),
	('Welririx.AssetManagement.AssetValuation.AssetValuation', 'RevaluationFormula', 'Cost less depreciation', 'InitialCost - AccumulatedDepreciation');

-- A disposal budget number; a completed capital work order (cost 2000) and an open expense work order on the Town Hall,
-- inspections and service requests, open and completed or closed.
INSERT INTO RESOURCES.BUDGETNUMBER (BUDGETNUMBER, DESCRIPTION) VALUES ('7100-DISP', 'Disposal proceeds');
INSERT INTO WORKMANAGEMENT.WORKORDER (WONUMBER, ASSETKEY, WOTYPE, COMPLETEDDTTM) VALUES ('1001', 3, 'CAPITA', '2022-06-30'), ('1002', 3, 'EXPENS', NULL);
INSERT INTO WORKMANAGEMENT.WOCOSTLINE (WONUMBER, COST) VALUES ('1001', 1500), ('1001', 500), ('1002', 300);
INSERT INTO INSPECTIONS.INSPECTION (ASSETKEY, COMPLETEDATE) VALUES (3, NULL), (3, '2022-03-01');
INSERT INTO SERVICEREQUESTS.SERVICEREQUEST (ASSETKEY, CLOSEDATE) VALUES (4, NULL), (3, NULL), (3, '2022-05-01');
INSERT INTO WORKMANAGEMENT.MAINTTYPE (CODE, DESCRIPTION) VALUES ('REPAIR', 'Repair'), ('UPGRADE', 'Upgrade');
INSERT INTO WORKMANAGEMENT.ACTIVITY (ACTCODE, DESCRIPTION) VALUES ('PUMP', 'Pump overhaul'), ('ROOF', 'Roof renewal');
UPDATE WORKMANAGEMENT.WORKORDER SET MAINTTYPE = 'UPGRADE', ACTCODE = 'ROOF', COMMENTS = 'New roof' WHERE WONUMBER = '1001';
UPDATE WORKMANAGEMENT.WORKORDER SET MAINTTYPE = 'REPAIR', ACTCODE = 'PUMP', COMMENTS = 'Pump repaired' WHERE WONUMBER = '1002';
