-- Label catalog and per-user data. UserSettings.CopyFilesOnFirstRun runs this script once to
-- create the user's writable database. All sizes are in inches.

CREATE TABLE Manufacturers (
    ID INTEGER PRIMARY KEY,
    mfg_name TEXT
);

-- The ids are the MfgEnum values: 0 = Other, 4 = Custom (layouts made in the program).
INSERT INTO Manufacturers (ID, mfg_name) VALUES (0, 'Generic');
INSERT INTO Manufacturers (ID, mfg_name) VALUES (4, 'Custom');

CREATE TABLE PaperSizes (
    ID INTEGER PRIMARY KEY,
    page_name TEXT
);

-- The ids are the PaperSize values (1001 is the custom size of CreateLabelDialog); the names are
-- the ones LabelLayout.ToPageMediaSize knows.
INSERT INTO PaperSizes (ID, page_name) VALUES (1, 'Letter');
INSERT INTO PaperSizes (ID, page_name) VALUES (9, 'A4');
INSERT INTO PaperSizes (ID, page_name) VALUES (11, 'A5');
INSERT INTO PaperSizes (ID, page_name) VALUES (302, '4 in x 6 in');
INSERT INTO PaperSizes (ID, page_name) VALUES (1001, 'Custom');

CREATE TABLE all_labels (
    id INTEGER PRIMARY KEY,
    mfg INTEGER NOT NULL,
    label_name TEXT,
    description TEXT NULL,
    paper_sizes_id INTEGER NOT NULL,
    page_width REAL NOT NULL,
    page_height REAL NOT NULL,
    across INTEGER NOT NULL,
    down INTEGER NOT NULL,
    label_width REAL NOT NULL,
    label_height REAL NOT NULL,
    horz_pitch REAL NOT NULL,
    vert_pitch REAL NOT NULL,
    side_margin REAL NOT NULL,
    top_margin REAL NOT NULL,
    corner_radius REAL NOT NULL,
    orientation_is_portrait INTEGER NOT NULL
);

INSERT INTO all_labels (id, mfg, label_name, description, paper_sizes_id, page_width, page_height, across, down, label_width, label_height, horz_pitch, vert_pitch, side_margin, top_margin, corner_radius, orientation_is_portrait) VALUES
    -- Letter, 8.5 x 11 in
    (824, 0, 'Address 1 x 2-5/8', '30 per sheet', 1, 8.5, 11, 3, 10, 2.625, 1, 2.75, 1, 0.1875, 0.5, 0.0625, 1),
    (801, 0, 'Address 1 x 4', '20 per sheet', 1, 8.5, 11, 2, 10, 4, 1, 4.1875, 1, 0.15625, 0.5, 0.0625, 1),
    (802, 0, 'Address 1-1/3 x 4', '14 per sheet', 1, 8.5, 11, 2, 7, 4, 1.333333, 4.1875, 1.333333, 0.15625, 0.833333, 0.0625, 1),
    (803, 0, 'Return Address 1/2 x 1-3/4', '80 per sheet', 1, 8.5, 11, 4, 20, 1.75, 0.5, 2.0625, 0.5, 0.28125, 0.5, 0.0625, 1),
    (804, 0, 'Shipping 2 x 4', '10 per sheet', 1, 8.5, 11, 2, 5, 4, 2, 4.1875, 2, 0.15625, 0.5, 0.125, 1),
    (805, 0, 'Shipping 3-1/3 x 4', '6 per sheet', 1, 8.5, 11, 2, 3, 4, 3.333333, 4.1875, 3.333333, 0.15625, 0.5, 0.125, 1),
    (806, 0, 'Shipping 5-1/2 x 8-1/2', '2 per sheet', 1, 8.5, 11, 1, 2, 8.5, 5.5, 8.5, 5.5, 0, 0, 0, 1),
    (807, 0, 'Full Sheet 8-1/2 x 11', '1 per sheet', 1, 8.5, 11, 1, 1, 8.5, 11, 8.5, 11, 0, 0, 0, 1),
    -- 4 x 6 in
    (808, 0, 'Shipping 4 x 6', 'Thermal roll or sheet', 302, 4, 6, 1, 1, 4, 6, 4, 6, 0, 0, 0, 1),
    -- A4, 210 x 297 mm
    (809, 0, 'Address 38.1 x 63.5 mm', '21 per sheet', 9, 8.267717, 11.692913, 3, 7, 2.5, 1.5, 2.6, 1.5, 0.283465, 0.596457, 0.0625, 1),
    (810, 0, 'Address 38.1 x 99.1 mm', '14 per sheet', 9, 8.267717, 11.692913, 2, 7, 3.901575, 1.5, 4, 1.5, 0.183071, 0.596457, 0.0625, 1),
    (811, 0, 'Shipping 67.7 x 99.1 mm', '8 per sheet', 9, 8.267717, 11.692913, 2, 4, 3.901575, 2.665354, 4, 2.665354, 0.183071, 0.511811, 0.125, 1),
    (812, 0, 'Full Sheet A4', '1 per sheet', 9, 8.267717, 11.692913, 1, 1, 8.267717, 11.692913, 8.267717, 11.692913, 0, 0, 0, 1),
    -- A5, 148 x 210 mm
    (813, 0, 'Full Sheet A5', '1 per sheet', 11, 5.826772, 8.267717, 1, 1, 5.826772, 8.267717, 5.826772, 8.267717, 0, 0, 0, 1);

CREATE TABLE Mru (
    full_path TEXT NOT NULL,
    last_used_date DATETIME
);

CREATE TABLE settings (
    name TEXT PRIMARY KEY,
    value TEXT
);
