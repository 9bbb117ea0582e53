-- The tests' own data, loaded after db/schema.sql into the test database.
-- Transfer 100 and its receive 200: material 1 on both sides (120 and 96 pieces, 12 to a box),
-- 2 transferred only, 3 received only, 4 on both sides with no unit ratio for its small unit.
-- Transfer 300's receive 400 has no detail lines; transfer 500 has no receive.
INSERT INTO documenttype VALUES (3, 1, 2, 'Transfer Document', 'TO'), (25, 1, 2, 'Receive <A&B>', 'RO');
INSERT INTO document VALUES
    (100, 1, 5, 3, NULL, NULL, NULL, 3, 2026, 45, '2026-03-10'),
    (200, 1, 7, 25, 100, 1, 5, 3, 2026, 46, '2026-03-12'),
    (300, 1, 5, 3, NULL, NULL, NULL, 4, 2026, 47, '2026-04-01'),
    (400, 1, 7, 25, 300, 1, 5, 4, 2026, 48, '2026-04-02'),
    (500, 1, 5, 3, NULL, NULL, NULL, 5, 2026, 49, '2026-05-01');
INSERT INTO materials VALUES (1, 'M001', 'Sugar & <Salt>', 1), (2, 'M002', 'Flour', 1), (3, 'M000', 'Oil', 1), (4, 'M004', 'Salt', 2);
INSERT INTO unitlarge VALUES (10, 'Box');
INSERT INTO unitratio VALUES (10, 1, 12);
INSERT INTO docdetail (DocumentID, ShopID, ProductID, UnitID, UnitSmallAmount) VALUES
    (100, 1, 1, 10, 120), (100, 1, 2, 10, 24), (200, 1, 1, 10, 96), (200, 1, 3, 10, 36), (300, 1, 1, 10, 12),
    (100, 1, 4, 10, 5), (200, 1, 4, 10, 3), (500, 1, 1, 10, 12);
