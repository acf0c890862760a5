-- Sample data that the example and the tests read: users of the company DEMO, whose own database
-- is reached through the SQL Server stand-in on this machine.
USE alvofen;
INSERT INTO Users (UserName, Password, CompanyCode, ModifiedBy) VALUES
    ('admin', 'Admin#1', 'DEMO', NULL),
    ('maria', 'Maria#2', 'DEMO', 1),
    ('marco', 'Marco#3', 'DEMO', 1),
    ('john', 'John#4', 'OTHER', 1);
INSERT INTO Companies VALUES ('DEMO', 'Server=127.0.0.1,1433;Database=alvofen_demo;User ID=alvofen;Password=alvofen');

USE alvofen_demo;
INSERT INTO suppliers VALUES ('S1', 'Fresh Farms'), ('S2', 'City Drinks'), ('S3', 'Paper House');
INSERT INTO items VALUES
    ('MILK', 'Milk 1l', 'S1', 4, 10),
    ('EGGS', 'Eggs 12', 'S1', 30, 30),
    ('BREAD', 'Bread', 'S1', 50, 10),
    ('COLA', 'Cola 0.5l', 'S2', 6, 12),
    ('NAPKIN', 'Napkins', 'S3', 200, 20);
INSERT INTO salesitems (saledate, itemcode, qty, amount, status) VALUES
    ('2026-12-01', 'MILK', 2, 3.00, 'S'),
    ('2026-12-01', 'COLA', 4, 6.00, 'S'),
    ('2026-12-02', 'BREAD', 1, 2.50, 'V'),
    ('2026-12-03', 'MILK', 1, 1.50, 'S'),
    ('2026-12-03', 'EGGS', 1, 4.20, 'H'),
    ('2026-12-05', 'COLA', 10, 15.00, 'S');
